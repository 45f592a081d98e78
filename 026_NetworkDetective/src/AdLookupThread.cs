using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using NetworkDetective.Prescan;

namespace NetworkDetective
{
    /// <summary>
    /// A worker of the pre-scan: claims the next unresolved row of ad_computers, resolves the
    /// host name to its addresses and writes them (ips, notes) back, until no row is left.
    /// </summary>
    public class AdLookupThread
    {
        private readonly int threadId;
        private bool stopWork = false;
        private ManualResetEvent doneEvent = new ManualResetEvent(false);

        public ManualResetEvent DoneEvent
        {
            get { return doneEvent; }
        }

        public AdLookupThread(int id)
        {
            threadId = id;
        }

        public void StopWork()
        {
            lock (this) { stopWork = true; }
        }

        public void DoWork()
        {
            try
            {
                while (true)
                {
                    lock (this) { if (stopWork) break; }
                    string computerName = "";
                    int id = ActiveDirectory.GetNextId(ref computerName);
                    if (id < 0) break;
                    if (id == 0) continue;

                    Dictionary<string, string> values = new Dictionary<string, string>();
                    try
                    {
                        List<string> ips = new List<string>();
                        foreach (IPAddress a in Dns.GetHostAddresses(computerName))
                        {
                            if (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ips.Add(a.ToString());
                        }
                        values.Add("ips", string.Join(",", ips.ToArray()));
                        values.Add("notes", ips.Count > 0 ? "Resolved." : "No IPv4 address.");
                        lock (DataCollection.adComputers)
                        {
                            Utility.MyUtility.AddToUniqueList(DataCollection.adComputers, computerName);
                            Utility.MyUtility.AddToUniqueList(DataCollection.adComputers, ips);
                        }
                    }
                    catch (Exception e)
                    {
                        values["ips"] = "";
                        values["notes"] = "Not resolved: " + e.Message;
                    }
                    NetworkDetective.Prescan.Prescan.UpdateRowsWrapper(ActiveDirectory.db, "ad_computers", values, "id = " + id.ToString());
                }
            }
            catch (Exception e)
            {
                DataCollection.WriteToMainLog("AD lookup thread " + threadId + ": " + e.Message);
            }
            DataCollection.SafeSet(doneEvent);
        }
    }
}
