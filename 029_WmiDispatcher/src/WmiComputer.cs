using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace WmiDispatcher
{
    /// <summary>
    /// Per-computer state for one dispatch. ip addresses the WMI connection, and name is used to
    /// expand ".\" user names and for taskkill. Every field is a string or a value type, so the
    /// shallow Clone shares nothing that can be changed through the copy.
    /// </summary>
    public class WmiComputer : System.ICloneable
    {
        public string name { get; set; }
        public string ip { get; set; }

        public long id = -1;
        public string adminAccess { get; set; }
        public string wmiAccess { get; set; }
        public string status { get; set; }
        public bool complete = false;
        public bool running = false;
        public bool dnsChecked = false;
        public int nextStatusCheck = 0;
        public int remotePid = -1;
        public bool changed = true;
        public bool success = false;
        public string cancelStatus = "";
        public string deleteStatus = "";
        public System.DateTime utcCancelTime = System.DateTime.MinValue;
        public int errorCountInARow = 0;
        public string wmiUser = "";
        public string wmiPwd = "";
        public System.DateTime startTime = System.DateTime.MinValue;
        public string dataCollected { get; set; }
        public string dotNetInstalled { get; set; }
        public string fileExtracted { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns the entry to "Queued" and clears the credentials. name, ip, id, remotePid,
        /// utcCancelTime and dataCollected keep their values.
        /// </summary>
        public void Reset()
        {
            this.fileExtracted = "";
            this.adminAccess = "";
            this.wmiAccess = "";
            this.status = "Queued";
            this.complete = false;
            this.running = false;
            this.dnsChecked = false;
            this.nextStatusCheck = 0;
            this.changed = true;
            this.success = false;
            this.dotNetInstalled = "";
            this.cancelStatus = "";
            this.deleteStatus = "";
            this.errorCountInARow = 0;
            this.wmiUser = "";
            this.wmiPwd = ""; /*so that its not accidentally available if processing does not populate it*/
            this.startTime = System.DateTime.MinValue;
        }

    }

    public class WmiComputerComparerByName : IComparer<WmiComputer>
    {
        /// <summary>
        /// Orders by name with string.Compare. A null argument throws inside the try and is caught,
        /// so it compares equal to anything.
        /// </summary>
        public int Compare(WmiComputer x, WmiComputer y)
        {
            try
            {
                if (x.name != y.name)
                {
                    return string.Compare(x.name, y.name);
                }

            } catch
            {

            }
            return 0;
        }
    }

    public class ComputerWmiManager
    {
        /*Description of Class: ComputerWmiManager
         Set of shared methods and properties related to Wmi utility for processing a computer*/


        private DispatcherSettings Settings { get; set; }
        private WmiComputer Computer { get; set; }

        private int _wmiTimeoutSecs = 60;
        public ComputerWmiManager()
        {
        }
        public ComputerWmiManager(WmiComputer computer, DispatcherSettings settings)
        {
            this.Computer = computer;
            this.Settings = settings;
        }

        /// <summary>
        /// Connects with the row's credentials first. ms and co always hold the last attempt, even
        /// when it failed, and the result is true only if a Connect call succeeded.
        /// </summary>
        public bool GetWmiScope(string path, ref System.Management.ManagementScope ms, ref System.Management.ConnectionOptions co, ref string errMsg)
        {
            //will be called per check;
            bool retry = false;
            bool connected = false;
            errMsg = "";

            try
            {
                co = GetConnectionOptionsForWmi(false);
                ms = new System.Management.ManagementScope(path, co);
                ms.Connect();
                connected = true;
            }
            catch (System.Exception e)
            {
                // Windows refuses explicit credentials on a local connection. Only that error
                // leads to a second attempt without them; any other error goes back in errMsg.
                if (e.Message.ToLower().Contains("for local connections"))
                {
                    retry = true;
                }
                else
                {
                    errMsg = e.Message;
                }
            }

            if (retry)
            {
                /*Scenario: failed for local while we were overriding with creds*/
                try
                {
                    co = GetConnectionOptionsForWmi(true);
                    ms = new System.Management.ManagementScope(path, co);
                    ms.Connect();
                    connected = true;
                } catch(System.Exception e)
                {
                    errMsg = "After retrying without creds since on local machine, error: " + e.Message;
                }
         
            }
            return connected;
        }

        /// <summary>
        /// PacketPrivacy encrypts the traffic, and the timeout comes from _wmiTimeoutSecs (60
        /// seconds).
        /// </summary>
        private System.Management.ConnectionOptions GetConnectionOptionsForWmi(bool forceSkipCreds)
        {
           

            /*BY DEFAULT won't use creds since have ability to set per row of grid*/

            System.Management.ConnectionOptions co = new System.Management.ConnectionOptions();
            co.Timeout = new System.TimeSpan(0, 0, _wmiTimeoutSecs);
            co.Impersonation = System.Management.ImpersonationLevel.Impersonate;
            co.EnablePrivileges = true;
            co.Authentication = System.Management.AuthenticationLevel.PacketPrivacy;


            if (Computer.wmiUser != "" && !forceSkipCreds)
            {
                // A leading ".\" becomes the computer name, so ".\admin" on "PC01" becomes
                // "PC01\admin". The result is written back to Computer.wmiUser, so later calls and
                // taskkill see the expanded name, and a second pass leaves it unchanged.
                if (Computer.wmiUser.StartsWith(".\\"))
                {
                    Computer.wmiUser = Computer.name + Computer.wmiUser.Substring(1);
                }

                co.Username = Computer.wmiUser;
                co.Password = Computer.wmiPwd;
            } 

            return co;
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; the other order would double the
        /// backslash added for each quote. "a'b\c" becomes "a\'b\\c", and null is returned as is.
        /// </summary>
        private static string EscapeWql(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        public System.Management.ManagementObjectCollection GetRemotePidsForProcessWithPid()
        {
            // Stays null if anything in the try throws.
            System.Management.ManagementObjectCollection remoteProcesses = null;

            try
            {
                System.Management.ConnectionOptions co = null;
                System.Management.ManagementScope ms = null;
                string connectionErrMsg = "";

                bool bIsConnected = this.GetWmiScope(@"\\" + this.Computer.ip + @"\root\cimv2", ref ms, ref co, ref connectionErrMsg);
                System.Management.ObjectQuery objectQuery = new System.Management.ObjectQuery("Select * from Win32_Process Where ProcessID = " + this.Computer.remotePid.ToString());
                System.Management.ManagementObjectSearcher mos =
                        new System.Management.ManagementObjectSearcher(ms, objectQuery);

                remoteProcesses = mos.Get();
            } catch(System.Exception)
            {
                //We shouldn't see this unless access is granted.. just retry;
            }

            return remoteProcesses;
        }

        public System.Management.ManagementObjectCollection GetRemotePidsForProcessWithName()
        {
            System.Management.ManagementObjectCollection remoteProcesses = null;

            try
            {
                System.Management.ConnectionOptions co = null;
                System.Management.ManagementScope ms = null;
                string connectionErrMsg = "";

                bool bIsConnected = this.GetWmiScope(@"\\" + this.Computer.ip + @"\root\cimv2", ref ms, ref co, ref connectionErrMsg);
                // In the C# literal, "\\\\" is two backslashes, which WQL reads as one literal
                // backslash, and "%" is the LIKE wildcard. So folder "Jobs" matches command lines
                // containing "\Jobs\", and a copy of the exe started elsewhere is not matched.
                System.Management.ObjectQuery objectQuery = new System.Management.ObjectQuery("select * FROM Win32_Process where Name = '" + EscapeWql(this.Settings.exeToRun) + "' and CommandLine like '%\\\\" + EscapeWql(this.Settings.remoteFolderName) + "\\\\%'");
                System.Management.ManagementObjectSearcher mos =
                        new System.Management.ManagementObjectSearcher(ms, objectQuery);

                remoteProcesses = mos.Get();
            }
            catch (System.Exception)
            {
                //We shouldn't see this unless access is granted.. just retry;
            }

            return remoteProcesses;
        }

        public void KillProcess()
        {
            System.Management.ManagementObjectCollection remoteProcesses = null;
            // remotePid stays -1 when no pid was recorded, and then only the name query is used.
            if (this.Computer.remotePid > 0)
            {
                remoteProcesses = this.GetRemotePidsForProcessWithPid();
            }

            /*Can not expect to have a pid due to nature of how we have to write our startup batch file possibly on non English based machines,
             However, since pid's can get re-used, it is the fastest way, but CommandLine like pid_blah_blah can also never be guaranteed because the 
             user can download the file and try to start it somewhere else, also its .exe its process name is ALWAYS the same, so filter by process path only so if user downloads it 
             it will never try to kill it, only processes started by wmi start up process, restricted by RemoteFolderName.*/
            if (remoteProcesses == null || remoteProcesses.Count == 0)
            {
                remoteProcesses = GetRemotePidsForProcessWithName();
            }

            if(remoteProcesses==null || remoteProcesses.Count > 0)
            {
                int nKilled = Utility.MyUtility.KillProcessWithWmiTerminate(remoteProcesses);
                if(nKilled > 0)
                {
                    Utility.MyUtility.KillProcessWithTaskKill(this.Computer.name, this.Settings.exeToRun,this.Computer.wmiUser, this.Computer.wmiPwd);
                }
            }
        }
    }
}
