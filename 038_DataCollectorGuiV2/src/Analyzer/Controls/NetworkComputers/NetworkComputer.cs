/*
 * Mutable per-computer record whose check results are strings and whose progress is held in
 * boolean flags. Reset clears the results, flags, timing value and WMI credentials back to a
 * queued state. It keeps id, name, ip, inAd and dnsChecked. Clone returns a shallow copy of all of
 * these.
 */
using System;

namespace DataCollectorGuiV2.Analyzer.Controls.NetworkComputers {
  /// <summary>
  /// Holds data for each computer for display in the analyzer
  /// </summary>
  public class NetworkComputer : ICloneable {
    public long id = -1;
    public string name { get; set; }
    public string ip { get; set; }
    public string pingable { get; set; }
    public string wmiAccess { get; set; }
    public string wmiRegAccess { get; set; }
    public string rrAccess { get; set; }
    public string status { get; set; }

    public bool complete = false;
    public bool running = false;
    public bool dnsChecked = false;
    public bool changed = true;
    public bool success = false;
    public bool partial = false;
    public string canceleStatus = "";
    public long nextStatusCheck = 0;
    public string inAd = "";

    public string wmiUser = "";
    public string wmiPwd = "";

    /// <summary>
    /// MemberwiseClone copies each field value, so the copy shares its string references with the
    /// source.
    /// </summary>
    public object Clone() {
      return MemberwiseClone();
    }

    public void Reset() {
      pingable = "";
      wmiAccess = "";
      wmiRegAccess = "";
      rrAccess = "";
      // Unlike the other cleared strings, status is set to "Queued" rather than emptied.
      status = "Queued";
      complete = false;
      running = false;
      changed = true;
      success = false;
      partial = false;
      canceleStatus = "";
      nextStatusCheck = 0;
      wmiUser = "";
      wmiPwd = "";
    }
  }
}
