using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Utility
{
    /// <summary>
    /// The helpers shared by the collectors: argument lists, strings, files and folders, processes,
    /// services, WMI/LDAP properties and a few network look-ups. The argument and file helpers
    /// follow the copies in 014/016 (Util), the string helpers 013's.
    /// </summary>
    public static class MyUtility
    {
        #region Command line arguments

        public static bool ArgHave(this List<string> argList, string opt)
        {
            foreach (string arg in argList)
            {
                if (arg.ToLower() == opt.ToLower())
                    return true;
            }
            return false;
        }

        public static bool ArgHave(string[] args, string opt)
        {
            return ArgHave(new List<string>(args), opt);
        }

        public static string ArgGetString(List<string> args, string opt)
        {
            return ArgGetString(args, opt, "");
        }

        public static string ArgGetString(string[] args, string opt, string defaultVal)
        {
            return ArgGetString(new List<string>(args), opt, defaultVal);
        }

        /// <summary>
        /// The value is the item after the first opt (compared without case); defaultVal when opt is
        /// absent or is the last item.
        /// </summary>
        public static string ArgGetString(this List<string> args, string opt, string defaultVal)
        {
            for (int i = 0; i < args.Count; ++i)
            {
                if (args[i].ToLower() == opt.ToLower())
                {
                    if ((i + 1) < args.Count)
                        return args[i + 1];
                }
            }
            return defaultVal;
        }

        public static int ArgGetInt(string[] args, string opt, int defaultVal)
        {
            return ArgGetInt(new List<string>(args), opt, defaultVal);
        }

        public static int ArgGetInt(List<string> args, string opt, int defaultVal)
        {
            int value;
            if (int.TryParse(ArgGetString(args, opt, "").Trim(), out value))
                return value;
            return defaultVal;
        }

        public static bool ArgGetBool(List<string> args, string opt, bool defaultVal)
        {
            bool value;
            if (bool.TryParse(ArgGetString(args, opt, "").Trim(), out value))
                return value;
            return defaultVal;
        }

        /// <summary>
        /// Every value given for opt (opt may repeat), each split at commas, trimmed, without repeats.
        /// </summary>
        public static List<string> ArgGetList(List<string> args, string opt)
        {
            List<string> result = new List<string>();
            for (int i = 0; i + 1 < args.Count; ++i)
            {
                if (args[i].ToLower() != opt.ToLower()) continue;
                foreach (string part in args[i + 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    AddToUniqueList(result, part.Trim());
            }
            return result;
        }

        public static List<string> DecodeArgs(string[] args)
        {
            return DecodeArgs(new List<string>(args));
        }

        /// <summary>
        /// Turns arguments and the lines of a run or parameter file into one argument list: each item
        /// is trimmed, blank lines are dropped, and a line that holds a switch and its value
        /// ("-outbase site1") becomes the two items. Items that are already split stay as they are.
        /// </summary>
        public static List<string> DecodeArgs(List<string> args)
        {
            List<string> result = new List<string>();
            foreach (string a in args)
            {
                if (a == null) continue;
                string arg = a.Trim();
                if (arg == "") continue;
                int sp = arg.IndexOfAny(new char[] { ' ', '\t' });
                if (arg.StartsWith("-") && sp > 0)
                {
                    result.Add(arg.Substring(0, sp));
                    string value = arg.Substring(sp + 1).Trim();
                    if (value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\""))
                        value = value.Substring(1, value.Length - 2);
                    result.Add(value);
                }
                else
                    result.Add(arg);
            }
            return result;
        }

        #endregion

        #region Strings and lists

        /// <summary>The text after the first find; "" when find is absent.</summary>
        public static string GetStringAfter(string src, string find)
        {
            int i = src.IndexOf(find);
            if (i == -1) return "";
            return src.Substring(i + find.Length);
        }

        /// <summary>The text before the first find; "" when find is absent.</summary>
        public static string GetStringBefore(string src, string find)
        {
            int i = src.IndexOf(find);
            if (i == -1) return "";
            return src.Substring(0, i);
        }

        /// <summary>The text between the first a and the next b after it; "" if either is missing.</summary>
        public static string GetStringBetween(string s, string a, string b)
        {
            int i = s.IndexOf(a);
            if (i == -1) return "";
            string rest = s.Substring(i + a.Length);
            i = rest.IndexOf(b);
            if (i == -1) return "";
            return rest.Substring(0, i);
        }

        public static List<string> StringToList(string s)
        {
            return StringToList(s, false);
        }

        /// <summary>
        /// Splits a list separated by spaces, commas, semicolons or newlines ("80 443", "a,b")
        /// into its non-empty items, lowercased when toLower is set; repeats are dropped.
        /// </summary>
        public static List<string> StringToList(string s, bool toLower)
        {
            List<string> result = new List<string>();
            if (String.IsNullOrEmpty(s)) return result;
            foreach (string part in s.Split(new char[] { ' ', '\t', ',', ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string item = part.Trim();
                if (toLower) item = item.ToLower();
                if (item != "") AddToUniqueList(result, item);
            }
            return result;
        }

        /// <summary>The items that parse as integers, in order.</summary>
        public static List<int> StringListToIntList(List<string> list)
        {
            List<int> result = new List<int>();
            foreach (string s in list)
            {
                int n;
                if (int.TryParse(s.Trim(), out n)) result.Add(n);
            }
            return result;
        }

        public static void AddToUniqueList(List<string> list, string item)
        {
            if (!list.Contains(item)) list.Add(item);
        }

        public static void AddToUniqueList(List<string> list, List<string> items)
        {
            foreach (string item in items) AddToUniqueList(list, item);
        }

        public static string LowercaseFirst(string s)
        {
            if (String.IsNullOrEmpty(s)) return s;
            return Char.ToLower(s[0]) + s.Substring(1);
        }

        /// <summary>Drops the characters that XML 1.0 does not allow.</summary>
        public static string CleanInvalidXmlChars(string s)
        {
            if (s == null) return "";
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (Char.IsHighSurrogate(c) && i + 1 < s.Length && Char.IsLowSurrogate(s[i + 1]))
                {
                    sb.Append(c).Append(s[++i]);
                }
                else if (c == 0x9 || c == 0xA || c == 0xD || (c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFD))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static string EncodeTo64(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        public static string DecodeFrom64(string s)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }

        /// <summary>Base64 of the text's UTF-16 bytes, the form EncryptionUtil encrypts.</summary>
        public static string B64Text(string s)
        {
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(s));
        }

        public static byte[] GetBytesAscii(string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }

        public static SecureString GetSecureString(string s)
        {
            SecureString ss = new SecureString();
            foreach (char c in s ?? "") ss.AppendChar(c);
            ss.MakeReadOnly();
            return ss;
        }

        public static string GetValueFromDictionary(Dictionary<string, string> dict, string key, string defaultVal)
        {
            string value;
            if (dict != null && dict.TryGetValue(key, out value) && value != null) return value;
            return defaultVal;
        }

        public static string GetDictionaryValue(Dictionary<string, string> dict, string key, string defaultVal)
        {
            return GetValueFromDictionary(dict, key, defaultVal);
        }

        /// <summary>The value of the key compared without case; "" when absent.</summary>
        public static string GetKeyNoncase(Dictionary<string, string> dict, string key)
        {
            if (dict == null) return "";
            foreach (KeyValuePair<string, string> kv in dict)
            {
                if (String.Compare(kv.Key, key, true) == 0) return kv.Value ?? "";
            }
            return "";
        }

        /// <summary>A flat JSON object as key/value strings.</summary>
        public static Dictionary<string, string> JsonToDictionary(string json)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (String.IsNullOrEmpty(json)) return result;
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            Dictionary<string, object> obj = serializer.Deserialize<Dictionary<string, object>>(json);
            foreach (KeyValuePair<string, object> kv in obj)
                result[kv.Key] = kv.Value == null ? "" : Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
            return result;
        }

        /// <summary>Splits an address list at ';' and ',' into trimmed addresses without repeats.</summary>
        public static List<string> CleanupEmailToList(string s)
        {
            List<string> result = new List<string>();
            foreach (string part in (s ?? "").Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part.Trim() != "") AddToUniqueList(result, part.Trim());
            }
            return result;
        }

        /// <summary>Splits each item at sep and keeps the trimmed addresses, without repeats.</summary>
        public static void CleanupEmailToList(List<string> list, char sep)
        {
            List<string> items = new List<string>(list);
            list.Clear();
            foreach (string item in items)
            {
                foreach (string part in item.Split(sep))
                {
                    if (part.Trim() != "") AddToUniqueList(list, part.Trim());
                }
            }
        }

        public static string GetXnodeValue(XElement node)
        {
            if (node == null) return "";
            return node.Value ?? "";
        }

        public static bool XnodeExists(XElement node)
        {
            return node != null;
        }

        /// <summary>Reads length bytes from offset as a little-endian unsigned number.</summary>
        public static uint ReverseBytesToUint(byte[] bytes, int offset, int length)
        {
            uint result = 0;
            for (int i = length - 1; i >= 0; i--)
                result = (result << 8) | bytes[offset + i];
            return result;
        }

        public static long GetEpochTime()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        public static DateTime ConvertFromUnixTimestamp(string timestamp)
        {
            double seconds = double.Parse(timestamp.Trim(), System.Globalization.CultureInfo.InvariantCulture);
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        public static string GetEnvironmentVariable(string name)
        {
            return Environment.GetEnvironmentVariable(name) ?? "";
        }

        #endregion

        #region Files and folders

        // The helpers take the callers' Windows paths through their full path: under Mono, MONO_IOMAP maps the
        // backslashes of absolute paths only (a relative tmp\x would otherwise become one file name).

        public static void FileDelete(string file)
        {
            FileDelete(file, 0);
        }

        public static void FileDelete(string file, int sleepMs)
        {
            try
            {
                if (String.IsNullOrEmpty(file)) return;
                file = Path.GetFullPath(file);
                if (File.Exists(file))
                {
                    File.Delete(file);
                    if (sleepMs > 0) Thread.Sleep(sleepMs);
                }
            }
            catch { }
        }

        public static void CreateDir(string path)
        {
            CreateDir(path, 0);
        }

        public static void CreateDir(string path, int sleepMs)
        {
            try
            {
                path = Path.GetFullPath(path);
                if (Directory.Exists(path)) return;
                Directory.CreateDirectory(path);
                if (sleepMs > 0) Thread.Sleep(sleepMs);
            }
            catch { }
        }

        public static void DeleteDir(string dir)
        {
            DeleteDir(dir, 0);
        }

        public static void DeleteDir(string dir, int sleepMs)
        {
            try
            {
                dir = Path.GetFullPath(dir);
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                    if (sleepMs > 0) Thread.Sleep(sleepMs);
                }
            }
            catch { }
        }

        /// <summary>Deletes the folder with its contents and creates it again empty.</summary>
        public static void RecreateDirClean(string dir, int sleepMs)
        {
            DeleteDir(dir, sleepMs);
            CreateDir(dir, sleepMs);
        }

        /// <summary>Copies src over dst; a missing src, or dst's folder missing, leaves dst as it was. Other errors are thrown to the caller.</summary>
        public static void CopyFile(string src, string dst)
        {
            try
            {
                File.Copy(Path.GetFullPath(src), Path.GetFullPath(dst), true);
            }
            catch (FileNotFoundException) { }
            catch (DirectoryNotFoundException) { }
        }

        public static void CopyFileWithOverwrite(string src, string dst)
        {
            File.Copy(src, dst, true);
        }

        /// <summary>Copies src to dst, creating dst's folder first.</summary>
        public static void CopyFileWithCreateDir(string src, string dst)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(dst));
            if (!String.IsNullOrEmpty(dir)) CreateDir(dir);
            File.Copy(src, dst, true);
        }

        /// <summary>Copies a folder tree; existing files are overwritten.</summary>
        public static void CopyDirectory(string src, string dst)
        {
            src = Path.GetFullPath(src);
            dst = Path.GetFullPath(dst);
            CreateDir(dst);
            foreach (string file in Directory.GetFiles(src))
                File.Copy(file, Path.Combine(dst, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(src))
                CopyDirectory(dir, Path.Combine(dst, Path.GetFileName(dir)));
        }

        static bool HasExtension(string file, List<string> extensions)
        {
            foreach (string ext in extensions)
            {
                string e = ext.StartsWith("*") ? ext.Substring(1) : ext;
                if (file.EndsWith(e, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>Copies the files of src whose names end in one of the extensions into dst.</summary>
        public static void CopyFilesWithExtenstions(string src, string dst, List<string> extensions)
        {
            src = Path.GetFullPath(src);
            dst = Path.GetFullPath(dst);
            CreateDir(dst);
            foreach (string file in Directory.GetFiles(src))
            {
                if (HasExtension(file, extensions))
                    File.Copy(file, Path.Combine(dst, Path.GetFileName(file)), true);
            }
        }

        /// <summary>Copies the files of srcDir that match the patterns (e.g. "*.cdf") into dstDir.</summary>
        public static void FileCopyFromFolder(string srcDir, string dstDir, List<string> patterns)
        {
            srcDir = Path.GetFullPath(srcDir);
            dstDir = Path.GetFullPath(dstDir);
            CreateDir(dstDir);
            foreach (string pattern in patterns)
            {
                foreach (string file in Directory.GetFiles(srcDir, pattern.Contains("*") ? pattern : "*" + pattern))
                    File.Copy(file, Path.Combine(dstDir, Path.GetFileName(file)), true);
            }
        }

        /// <summary>Deletes the files of dir that match the patterns (e.g. "*.cdf").</summary>
        public static void FileDeleteFromFolder(string dir, List<string> patterns)
        {
            if (!Directory.Exists(dir)) return;
            foreach (string pattern in patterns)
            {
                foreach (string file in Directory.GetFiles(dir, pattern.Contains("*") ? pattern : "*" + pattern))
                    FileDelete(file);
            }
        }

        /// <summary>Deletes the files of dir whose names end in one of the extensions.</summary>
        public static void RemoveFilesWithExtension(string dir, List<string> extensions)
        {
            if (!Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (HasExtension(file, extensions)) FileDelete(file);
            }
        }

        public static List<string> FileToList(string file)
        {
            return FileToList(file, false);
        }

        /// <summary>The file's trimmed, non-empty lines (lowercased when toLower); empty when the file is missing.</summary>
        public static List<string> FileToList(string file, bool toLower)
        {
            List<string> result = new List<string>();
            if (!File.Exists(file)) return result;
            foreach (string line in File.ReadAllLines(file))
            {
                string s = line.Trim();
                if (s == "") continue;
                result.Add(toLower ? s.ToLower() : s);
            }
            return result;
        }

        /// <summary>The whole file as text; defaultVal when it can't be read.</summary>
        public static string QuickRead2(string file, string defaultVal)
        {
            try
            {
                if (!File.Exists(file)) return defaultVal;
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader sr = new StreamReader(fs))
                    return sr.ReadToEnd();
            }
            catch
            {
                return defaultVal;
            }
        }

        /// <summary>Appends s and a newline to dir\file; errors are ignored.</summary>
        public static void QuickLog(string s, string dir, string file)
        {
            try
            {
                File.AppendAllText(Path.Combine(dir, file), s + Environment.NewLine);
            }
            catch { }
        }

        public static void WriteAllText(string file, string text)
        {
            File.WriteAllText(file, text);
        }

        /// <summary>Hex MD5 of the file, lowercase; "" on error.</summary>
        public static string CalculateMD5(string file)
        {
            try
            {
                using (MD5 md5 = MD5.Create())
                using (FileStream fs = File.OpenRead(file))
                    return ToHex(md5.ComputeHash(fs));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>Hex HMAC-SHA512 of the file under key, lowercase; "" on error.</summary>
        public static string CalculateHMACSHA512FromFile(string file, string key)
        {
            try
            {
                using (HMACSHA512 hmac = new HMACSHA512(Encoding.UTF8.GetBytes(key ?? "")))
                using (FileStream fs = File.OpenRead(file))
                    return ToHex(hmac.ComputeHash(fs));
            }
            catch
            {
                return "";
            }
        }

        static string ToHex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "").ToLower();
        }

        #endregion

        #region Processes and services

        /// <summary>The ids of the running processes with that name (without ".exe").</summary>
        public static List<int> GetPidsByProcessByName(string name)
        {
            List<int> result = new List<int>();
            foreach (Process p in Process.GetProcessesByName(name))
                result.Add(p.Id);
            return result;
        }

        public static void KillProcessByName(string name)
        {
            foreach (Process p in Process.GetProcessesByName(name))
            {
                try { p.Kill(); } catch { }
            }
            // Under Mono another program's process is named "mono": ProcessCheck finds it by its command line.
            foreach (string proc in Directory.Exists("/proc") ? Directory.GetDirectories("/proc") : new string[0])
            {
                int pid;
                try { if (int.TryParse(Path.GetFileName(proc), out pid) && ProcessCheck.IsExe(pid, name)) Process.GetProcessById(pid).Kill(); } catch { }
            }
        }

        public static void KillProcessByPid(int pid)
        {
            try { Process.GetProcessById(pid).Kill(); } catch { }
        }

        /// <summary>Calls Terminate on each WMI Win32_Process; returns how many reported success.</summary>
        public static int KillProcessWithWmiTerminate(ManagementObjectCollection processes)
        {
            int killed = 0;
            foreach (ManagementObject mo in processes)
            {
                try
                {
                    object rc = mo.InvokeMethod("Terminate", new object[] { 0 });
                    if (Convert.ToInt32(rc) == 0) killed++;
                }
                catch { }
            }
            return killed;
        }

        /// <summary>Runs taskkill against the computer for the image name.</summary>
        public static void KillProcessWithTaskKill(string computer, string exe, string user, string pwd)
        {
            string args = "/S " + computer;
            if (!String.IsNullOrEmpty(user)) args += " /U \"" + user + "\" /P \"" + pwd + "\"";
            args += " /F /IM \"" + exe + "\"";
            RunHidden("taskkill", args, 60000);
        }

        static string RunHidden(string exe, string args, int timeoutMs)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(exe, args);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process p = Process.Start(psi))
                {
                    string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                    p.WaitForExit(timeoutMs);
                    return output;
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>Service recovery: restart after one minute on each failure, reset daily (sc failure).</summary>
        public static void SetServiceRecoveryOptions(string serviceName)
        {
            RunHidden("sc", "failure \"" + serviceName + "\" reset= 86400 actions= restart/60000/restart/60000/restart/60000", 30000);
        }

        public static void DisableServiceRecoveryOptions(string serviceName)
        {
            RunHidden("sc", "failure \"" + serviceName + "\" reset= 0 actions= \"\"", 30000);
        }

        /// <summary>Sets the service's start type to automatic (enable) or disabled.</summary>
        public static void EnableService(string serviceName, bool enable)
        {
            RunHidden("sc", "config \"" + serviceName + "\" start= " + (enable ? "auto" : "disabled"), 30000);
        }

        /// <summary>Stops the service and waits up to timeoutMs; returns "" or the error.</summary>
        public static string ServiceStop(string serviceName, int timeoutMs)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    if (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(timeoutMs));
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>Starts the service and waits up to timeoutMs; returns "" or the error.</summary>
        public static string ServiceStart(string serviceName, int timeoutMs)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(timeoutMs));
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>powershell.exe under the system folder; "" when it isn't there.</summary>
        public static string GetPowershellExe()
        {
            string exe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"WindowsPowerShell\v1.0\powershell.exe");
            return File.Exists(exe) ? exe : "";
        }

        public static void CheckAdminRights(ref bool hasAdminRights, ref string fullIdentity)
        {
            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                fullIdentity = identity.Name;
                hasAdminRights = new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch
            {
                hasAdminRights = false;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        const int WM_COPYDATA = 0x004A;

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Sends msg to the main window of the GUI process as WM_COPYDATA with an ANSI string, as
        /// the collector GUIs read it. Without a window (or without user32) nothing is sent.
        /// </summary>
        public static void SendMessageToGUI(Process guiProcess, string msg)
        {
            try
            {
                if (guiProcess == null) return;
                IntPtr hwnd = guiProcess.MainWindowHandle;
                if (hwnd == IntPtr.Zero) return;
                COPYDATASTRUCT cds = new COPYDATASTRUCT();
                cds.dwData = IntPtr.Zero;
                cds.cbData = Encoding.Default.GetByteCount(msg) + 1;
                cds.lpData = msg;
                SendMessage(hwnd, WM_COPYDATA, IntPtr.Zero, ref cds);
            }
            catch { }
        }

        #endregion

        #region Machine and network

        /// <summary>The MAC of the first operational non-loopback adapter, as 12 hex digits.</summary>
        public static string GetMacAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                if (nic.OperationalStatus != OperationalStatus.Up) continue;
                string mac = nic.GetPhysicalAddress().ToString();
                if (mac != "") return mac;
            }
            return "";
        }

        public static List<string> GetAllIpAddresses()
        {
            List<string> result = new List<string>();
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork) AddToUniqueList(result, ip.ToString());
            }
            return result;
        }

        /// <summary>The machine's IPv4 addresses, comma separated.</summary>
        public static string GetIpAddresses()
        {
            return String.Join(",", GetAllIpAddresses().ToArray());
        }

        /// <summary>The OS caption from WMI, else the runtime's OS version string.</summary>
        public static string GetOperatingSystem()
        {
            try
            {
                using (ManagementObjectSearcher s = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
                {
                    foreach (ManagementObject mo in s.Get())
                        return Convert.ToString(mo["Caption"]).Trim();
                }
            }
            catch { }
            return Environment.OSVersion.ToString();
        }

        public static bool IsValidIP(string ip)
        {
            IPAddress addr;
            if (String.IsNullOrEmpty(ip) || ip.Split('.').Length != 4) return false;
            return IPAddress.TryParse(ip, out addr) && addr.AddressFamily == AddressFamily.InterNetwork;
        }

        /// <summary>
        /// Resolves a name or address: ip gets the first IPv4 address, hostName the DNS name
        /// (the short name unless fqdn). Failures leave "".
        /// </summary>
        public static void GetIpAndHostname(string nameOrIp, ref string ip, ref string hostName, bool fqdn)
        {
            ip = "";
            hostName = "";
            try
            {
                IPHostEntry entry = IsValidIP(nameOrIp) ? Dns.GetHostEntry(IPAddress.Parse(nameOrIp)) : Dns.GetHostEntry(nameOrIp);
                foreach (IPAddress a in entry.AddressList)
                {
                    if (a.AddressFamily == AddressFamily.InterNetwork) { ip = a.ToString(); break; }
                }
                hostName = entry.HostName ?? "";
                if (!fqdn && hostName.Contains(".") && !IsValidIP(hostName)) hostName = GetStringBefore(hostName, ".");
            }
            catch
            {
                if (IsValidIP(nameOrIp)) ip = nameOrIp;
            }
        }

        /// <summary>
        /// Counts the addresses of ranges written as "a.b.c.d", "a.b.c.d-e.f.g.h" or
        /// "a.b.c.d/nn".
        /// </summary>
        public static int GetIpCount(List<string> ipRanges)
        {
            long total = 0;
            foreach (string r in ipRanges)
            {
                try
                {
                    string range = r.Trim();
                    if (range.Contains("-"))
                    {
                        uint start = Network.NetUtilities.IpToUint(IPAddress.Parse(GetStringBefore(range, "-").Trim()).GetAddressBytes());
                        uint end = Network.NetUtilities.IpToUint(IPAddress.Parse(GetStringAfter(range, "-").Trim()).GetAddressBytes());
                        if (end >= start) total += (long)end - start + 1;
                    }
                    else if (range.Contains("/"))
                    {
                        int bits = int.Parse(GetStringAfter(range, "/").Trim());
                        total += 1L << (32 - bits);
                    }
                    else if (IsValidIP(range))
                        total += 1;
                }
                catch { }
            }
            return (int)Math.Min(total, int.MaxValue);
        }

        /// <summary>Fetches url within msTimeout; result gets the body, or the error text when false.</summary>
        public static bool GetUrl(string url, int msTimeout, ref string result)
        {
            try
            {
                result = "";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = msTimeout;
                using (HttpWebResponse resp = (HttpWebResponse)request.GetResponse())
                {
                    if (resp.StatusCode != HttpStatusCode.OK)
                    {
                        result = "HTTP Error Code: " + resp.StatusDescription + " (" + resp.StatusCode.ToString() + ").";
                        return false;
                    }
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream(), true))
                        result = sr.ReadToEnd();
                    return true;
                }
            }
            catch (Exception e)
            {
                result = e.Message;
                return false;
            }
        }

        #endregion

        #region WMI and LDAP properties

        /// <summary>A WMI property as a string (arrays joined with sep); "" when missing or null.</summary>
        public static string GetProperty(ManagementObject mo, string name, string sep)
        {
            try
            {
                return ValueToString(mo[name], sep);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>An LDAP search result property as a string (values joined with sep).</summary>
        public static string GetProperty(SearchResult sr, string name, string sep)
        {
            try
            {
                if (!sr.Properties.Contains(name)) return "";
                List<string> values = new List<string>();
                foreach (object o in sr.Properties[name]) values.Add(ValueToString(o, sep));
                return String.Join(sep, values.ToArray());
            }
            catch
            {
                return "";
            }
        }

        static string ValueToString(object value, string sep)
        {
            if (value == null) return "";
            if (value is byte[]) return BitConverter.ToString((byte[])value).Replace("-", "");
            if (value is Array)
            {
                List<string> parts = new List<string>();
                foreach (object o in (Array)value) parts.Add(ValueToString(o, sep));
                return String.Join(sep, parts.ToArray());
            }
            return value.ToString();
        }

        /// <summary>The first value of an LDAP result property as a string; "" when missing.</summary>
        public static string GetStringFromProperty(ResultPropertyCollection props, string name)
        {
            try
            {
                if (props.Contains(name) && props[name].Count > 0 && props[name][0] != null)
                    return ValueToString(props[name][0], ";");
            }
            catch { }
            return "";
        }

        public static Dictionary<string, string> GetAllProperties(ManagementObject mo)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (PropertyData pd in mo.Properties)
                result[pd.Name] = ValueToString(pd.Value, ";");
            return result;
        }

        public static Dictionary<string, string> GetAllProperties(SearchResult sr)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string name in sr.Properties.PropertyNames)
                result[name] = GetProperty(sr, name, ";");
            return result;
        }

        /// <summary>Each property of a directory entry, multiple values joined with sep.</summary>
        public static Dictionary<string, string> GetAllProperties(PropertyCollection props, string sep)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string name in props.PropertyNames)
            {
                List<string> values = new List<string>();
                foreach (object o in props[name]) values.Add(ValueToString(o, sep));
                result[name] = String.Join(sep, values.ToArray());
            }
            return result;
        }

        /// <summary>Writes "name: value" lines for each property of the result to file.</summary>
        public static void LogAllProperties(SearchResult sr, string file)
        {
            try
            {
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, string> kv in GetAllProperties(sr)) lines.Add(kv.Key + ": " + kv.Value);
                File.WriteAllLines(file, lines.ToArray());
            }
            catch { }
        }

        /// <summary>As DcUtilities.GetDirectoryEntry without LDAPS.</summary>
        public static DirectoryEntry GetDirectoryEntry(string path, string dc, string user, string pwd)
        {
            return DomainController.DcUtilities.GetDirectoryEntry(path, dc, user, pwd, false);
        }

        #endregion

        #region DataGridView

        public static void CopySelectedCellsToClipboard(DataGridView dgv)
        {
            try
            {
                DataObject data = dgv.GetClipboardContent();
                if (data != null) Clipboard.SetDataObject(data);
            }
            catch { }
        }

        /// <summary>Selects the row under the mouse; selectedRow gets its index, or -1.</summary>
        public static void DgvHitTestForCell(DataGridView dgv, MouseEventArgs e, ref int selectedRow)
        {
            DataGridView.HitTestInfo hit = dgv.HitTest(e.X, e.Y);
            selectedRow = hit.RowIndex;
            if (hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
            {
                dgv.ClearSelection();
                dgv.Rows[hit.RowIndex].Selected = true;
                dgv.CurrentCell = dgv.Rows[hit.RowIndex].Cells[hit.ColumnIndex];
            }
        }

        /// <summary>Writes the grid's visible columns, except those named in exclude, as delimited text.</summary>
        public static void DgvSaveData(DataGridView dgv, StreamWriter sw, List<string> exclude, bool includeHeaders, string delimiter)
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn c in dgv.Columns)
            {
                if (c.Visible && !exclude.Contains(c.Name) && !exclude.Contains(c.HeaderText)) cols.Add(c);
            }
            cols.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
            if (includeHeaders)
                sw.WriteLine(String.Join(delimiter, cols.Select(c => Quote(c.HeaderText, delimiter)).ToArray()));
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow) continue;
                sw.WriteLine(String.Join(delimiter, cols.Select(c => Quote(Convert.ToString(row.Cells[c.Index].Value), delimiter)).ToArray()));
            }
        }

        static string Quote(string s, string delimiter)
        {
            if ((delimiter != "" && s.Contains(delimiter)) || s.Contains("\"") || s.Contains("\n"))
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            return s;
        }

        #endregion
    }
}
