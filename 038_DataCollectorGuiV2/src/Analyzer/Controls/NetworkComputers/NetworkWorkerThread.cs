/*
 * Probes network computers one at a time, taking each from NetworkComputersControl.GetNextComputer
 * and running DNS lookup, ping, a WMI connection, registry access through WMI and then direct
 * remote registry access. DoWork runs a loop that starts a background thread on PerformWork for
 * each computer and polls it, so StopWork can end the wait and abort a stuck probe. PerformWork
 * and its helpers share the computer field and record progress as string flags on it ("?" pending,
 * "yes", "no", "-" not applicable), pushing each change through UpdateComputer. DoneEvent is set
 * once the loop ends after StopWork.
 */
using Microsoft.Win32;
using NetworkDetective;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using Utility;
using Utility.Network;

namespace DataCollectorGuiV2.Analyzer.Controls.NetworkComputers
{
  public class NetworkWorkerThread
  {
    /// <summary>
    /// Reassigned on every loop pass and shared with the PerformWork thread, so every probe helper
    /// reads and writes this one object.
    /// </summary>
    NetworkComputer computer;
    private int _threadId;
    private ManualResetEvent _doneEvent;
    public Thread myThread;
    public ManualResetEvent DoneEvent { get => _doneEvent; set => _doneEvent = value; }
    private string _adminDollar = "";
    /// <summary>
    /// Written by StopWork under lock, read by the polling loop and between the steps of
    /// PerformWork.
    /// </summary>
    private bool _stopWork = false;

    public NetworkWorkerThread(int threadId)
    {
      _threadId = threadId;
      _doneEvent = new ManualResetEvent(false);
    }

    public void DoWork()
    {
      bool cont = true;
      while (true)
      {
        // A null result skips probing; the loop still checks the stop flag and sleeps 250 ms
        // before asking again.
        computer = NetworkComputersControl.GetNextComputer();
        if (computer != null)
        {
          try
          {
            Thread t = new Thread(PerformWork);
            t.IsBackground = true;
            t.Start();

            // Polls every 200 ms and stops waiting as soon as StopWork is called, so a long WMI or
            // ping timeout does not hold up shutdown.
            while (t.IsAlive)
            {
              if (_stopWork)
              {
                break;
              }
              Thread.Sleep(200);
            }

            if (t.IsAlive)
            {
              try
              {
                // Any exception from Abort is swallowed, as is any failure starting the thread.
                t.Abort();
              }
              catch { }
            }
          }
          catch { }
        }

        // Reads the flag under the same lock StopWork takes.
        lock (this)
        {
          if (_stopWork)
          {
            cont = false;
          }
        }
        if (!cont)
        {
          break;
        }
        Thread.Sleep(250);
      }
      // Reached only after StopWork, letting a caller waiting on DoneEvent know this worker has
      // finished.
      _doneEvent.Set();
    }

    public void StopWork()
    {
      lock (this)
      {
        _stopWork = true;
      }
    }

    private void PerformWork()
    {
      _adminDollar = @"\\" + computer.name + @"\admin$";

      // May have been canceled at this point.  That's why "complete = true" statements are here.
      if (computer.canceleStatus != "")
      {
        computer.complete = true;
      }

      // Only a computer still marked "Queued" has its status reset, so a later recheck keeps its
      // last shown status until a step changes it.
      if (!computer.complete && computer.status == "Queued")
      {
        computer.status = "Pinging...";
        computer.pingable = "?";
        NetworkComputersControl.UpdateComputer(computer);
      }

      if (!computer.complete && !computer.dnsChecked)
      {
        DoDnsCheck();
      }
      // Returning early here skips clearing running and scheduling the next check, so the computer
      // is left as it was.
      if (_stopWork) { return; }

      if (!computer.complete && computer.pingable == "?")
      {
        PingTest();
      }
      if (_stopWork) { return; }

      if (!computer.complete && computer.wmiAccess == "?")
      {
        WmiTest();
      }
      if (_stopWork) { return; }

      if (computer.complete)
      {
        // Example: WMI yes with remote registry yes gives success; WMI yes with both registry
        // flags "no" gives partial; WMI no with remote registry yes also gives partial.
        computer.success = computer.wmiAccess == "yes" && (computer.wmiRegAccess == "yes" || computer.rrAccess == "yes");

        computer.partial = ((computer.wmiAccess == "yes" && computer.wmiRegAccess == "no" && computer.rrAccess == "no")
          || (computer.wmiAccess == "no" && (computer.wmiRegAccess == "yes" || computer.rrAccess == "yes")));
      }

      // Schedules the next recheck statusInterval after now and clears running so the computer can
      // be handed out again.
      computer.nextStatusCheck = MyUtility.GetEpochTime() + NetworkComputersControl.statusInterval;
      computer.running = false;
      NetworkComputersControl.UpdateComputer(computer);
    }

    private void DoDnsCheck()
    {
      string ip = "";
      string hostName = "";
      MyUtility.GetIpAndHostname(computer.name, ref ip, ref hostName, false);
      // If the name was an IP, it is replaced by the upper-case hostname and ip is left as is;
      // otherwise ip is filled from the lookup. The AD match below accepts either value.
      if (MyUtility.IsValidIP(computer.name))
      {
        // name was an IP passed in, so use only the hostname.
        computer.name = hostName.ToUpper();
      }
      else
      {
        computer.ip = ip;
      }
      if (DataCollection.adComputers.Contains(computer.ip) || DataCollection.adComputers.Contains(computer.name))
      {
        computer.inAd = "yes";
      }

      computer.dnsChecked = true;
      // Setting pingable to "?" is what makes PerformWork run PingTest next.
      computer.pingable = "?";
      computer.status = "Pinging...";
      NetworkComputersControl.UpdateComputer(computer);
    }

    public static ConnectionOptions GetConnectionOptionsForWmi(bool forceSkipCreds, string user, string pwd)
    {
      ConnectionOptions connOptions = new ConnectionOptions();
      // Timeout comes from AnalyzerForm.wmiTimeoutSecs; PacketPrivacy asks for encrypted packets.
      // Credentials are set only for a non-empty user without forceSkipCreds, otherwise the
      // current identity is used.
      connOptions.Timeout = new TimeSpan(0, 0, AnalyzerForm.wmiTimeoutSecs);
      connOptions.Impersonation = System.Management.ImpersonationLevel.Impersonate;
      connOptions.EnablePrivileges = true;
      connOptions.Authentication = AuthenticationLevel.PacketPrivacy;
      if (user != "" && !forceSkipCreds)
      {
        connOptions.Username = user;
        connOptions.Password = pwd;
      }
      return connOptions;
    }

    public static bool GetWmiScope(string path, ref ManagementScope ms, ref ConnectionOptions co, ref string errMsg, ref string user, ref string pwd)
    {
      bool success = false;
      // Tries each credential pair in order and stops at the first that connects, returning it
      // through user and pwd. errMsg is cleared at each try, so on failure it holds only the last
      // error; with no credentials it is returned unchanged.
      foreach (KeyValuePair<string, string> kv in AnalyzerForm.wmiCreds)
      {
        bool localMachine = false;
        errMsg = "";
        try
        {
          co = GetConnectionOptionsForWmi(false, kv.Key, kv.Value);
          ms = new ManagementScope(path, co);
          ms.Connect();

          success = true;
          user = kv.Key;
          pwd = kv.Value;
          break;
        }
        catch (Exception e)
        {
          // WMI rejects explicit credentials for a local connection, so that error triggers one
          // retry without credentials instead of being reported.
          if (e.Message.ToLower().Contains("for local connections"))
            localMachine = true;
          else
            errMsg = e.Message;
        }
        if (localMachine)
        {
          try
          {
            co = GetConnectionOptionsForWmi(true, "", "");
            ms = new ManagementScope(path, co);
            ms.Connect();

            success = true;
            user = "";
            pwd = "";
            break;
          }
          catch (Exception e)
          {
            errMsg = "After retrying without creds since on local machine, error: " + e.Message;
          }
        }
      }
      return success;
    }

    private string IsProcessRunning(string computer, int pid)
    {
      try
      {
        ConnectionOptions co = null;
        ManagementScope ms = null;
        string user = "";
        string pwd = "";
        string errMsg = "";
        GetWmiScope("\\\\" + computer + @"\root\cimv2", ref ms, ref co, ref errMsg, ref user, ref pwd);

        if (errMsg != "")
        {
          return errMsg;
        }

        var procSearcher = new ManagementObjectSearcher(ms, new ObjectQuery("Select * from Win32_Process Where ProcessID = " + pid.ToString()));
        ManagementObjectCollection mObjs = procSearcher.Get();
        foreach (ManagementObject mObj in mObjs)
        {
          return "yes";
        }

        return "no";
      }
      catch (Exception e)
      {
        return e.Message;
      }

    }

    private void WmiTest()
    {
      string errMsg = "";
      // Checks TCP port 135, the RPC endpoint mapper WMI needs, before trying WMI so an
      // unreachable host fails quickly.
      PortChecker pc = new PortChecker(computer.ip, 135, 5000, 1);
      pc.DoCheck();
      if (pc.connected)
      {
        try
        {
          ConnectionOptions co = null;
          ManagementScope ms = null;
          string user = "";
          string pwd = "";
          bool success = GetWmiScope("\\\\" + computer.name + @"\root\cimv2", ref ms, ref co, ref errMsg, ref user, ref pwd);

          // Success is judged by errMsg being empty, not by the returned bool.
          if (errMsg == "")
          {
            // WMI access

            computer.wmiAccess = "yes";
            computer.status = "Accessing Remote Registry via WMI...";
            computer.wmiRegAccess = "?";
            computer.wmiUser = user;
            computer.wmiPwd = pwd;
            NetworkComputersControl.UpdateComputer(computer);

            // Test WMI Registry Access
            try
            {
              // This test will fail if WMI isn't working.
              ManagementClass managementClass = null;
              // An empty result means the registry class was reached; success sets rrAccess to "-"
              // so the direct remote registry test below is skipped. An exception here leaves
              // wmiRegAccess at "?".
              string result = RemoteRegistryViaWmi.GetManagementClass(computer.name, ref managementClass, computer.wmiUser, computer.wmiPwd);
              if (result != "")
              {
                computer.wmiRegAccess = "no";
              }
              else
              {
                computer.wmiRegAccess = "yes";
                computer.status = "";
                computer.rrAccess = "-";
              }
            }
            catch (Exception)
            {
            }
          }
        }
        catch (Exception e2)
        {
          errMsg = e2.Message;
        }
      }
      else
      {
        errMsg = "Remote port 135 is not reponding.";
      }

      if (errMsg != "")
      {
        computer.status = "WMI failed. " + errMsg;
        computer.wmiAccess = "no";
      }

      // With no WMI, the WMI registry check does not apply.
      if (computer.wmiAccess == "no")
      {
        computer.wmiRegAccess = "-";
      }

      // rrAccess is still empty only when neither an earlier pass nor WMI registry success has set
      // it.
      if (computer.rrAccess == "")
      {
        // only want to test this once

        computer.status = "Accessing Remote Registry...";
        computer.rrAccess = "?";
        NetworkComputersControl.UpdateComputer(computer);
        TestRemoteRegistry();

        // A WMI error message replaces whatever status TestRemoteRegistry set.
        if (errMsg != "")
        {
          computer.status = errMsg;
        }
      }
      // Always marks the probe done, so PerformWork then works out success and partial.
      computer.complete = true;
      NetworkComputersControl.UpdateComputer(computer);
    }

    private void PingTest()
    {
      // Ping returns -1 on failure. When AnalyzerForm.pingable is set a failed ping ends the
      // probe, and PerformWork sends the update; otherwise WMI is still tried.
      long time = NetUtilities.Ping(computer.name, AnalyzerForm.pingTimeoutMs);
      if (time == -1)
      {
        computer.status = "Ping failed.";
        computer.pingable = "no";
        if (AnalyzerForm.pingable)
        {
          computer.complete = true;
        }
        else
        {
          computer.status = "Accessing WMI...";
          computer.wmiAccess = "?";
          NetworkComputersControl.UpdateComputer(computer);
        }
      }
      else
      {
        computer.pingable = "yes";
        computer.status = "Accessing WMI...";
        computer.wmiAccess = "?";
        NetworkComputersControl.UpdateComputer(computer);
      }
    }

    private void TestRemoteRegistry()
    {
      try
      {
        // Port 445 carries SMB, which remote registry access uses.
        PortChecker pc = new PortChecker(computer.ip, 445, 5000, 1);
        pc.DoCheck();
        if (pc.connected)
        {
          RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, computer.name);
          // Reading ProcessorNameString of the first CPU key is the test; any non-empty value
          // counts as access and marks the WMI registry check "-".
          RegistryKey letter = regKey.CreateSubKey("HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0", RegistryKeyPermissionCheck.ReadSubTree);
          string val = letter.GetValue("ProcessorNameString") as string;
          letter.Close();
          if (!string.IsNullOrEmpty(val))
          {
            computer.rrAccess = "yes";
            computer.wmiRegAccess = "-";
            computer.status = "";
          }
          else
          {
            computer.rrAccess = "no";
            computer.status = "WMI Registry and Remote registry failed.";
          }
        }
        else
        {
          computer.rrAccess = "no";
          computer.status = "Remote port 445 is not reponding.";
        }
      }
      catch (Exception)
      {
        // Any exception, including failed connection or missing key, counts as no remote registry
        // access.
        computer.rrAccess = "no";
        computer.status = "WMI Registry and Remote registry failed.";
      }
      NetworkComputersControl.UpdateComputer(computer);
    }
  }
}
