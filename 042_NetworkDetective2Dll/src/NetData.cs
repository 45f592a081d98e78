/*
 * Holds what is gathered about one network host as a mutable record: the constructor stores the IP
 * and a long value, and sets every other string to empty and every list and dictionary to a new
 * empty collection. WindowsComputer and Printer are the only members left null. The properties
 * only read and write their backing fields, with no checks.
 */
using System.Collections.Generic;

namespace NetworkDetective2Dll
{
  /// <summary>
  /// a VERY basic class to hold the pieces of data
  /// </summary>
  public class NetData
  {
    private string _ip;
    /// <summary>
    /// Holds the long passed to the constructor; only the constructor and the Ms setter change it.
    /// </summary>
    private long _ms;
    private List<int> _portsListening;
    private string _webServerType;
    private string _sysDescr;
    private string _sysObjectID;
    private string _hostname;
    /// <summary>
    /// Stays null until a caller assigns it, so readers must check for null before use.
    /// </summary>
    private ComputerWorker _windowsComputer;
    private string _macAddress;
    /// <summary>
    /// Also starts null and is never filled by this class, unlike the string and collection
    /// members.
    /// </summary>
    private MyPrinter _printer;
    /// <summary>
    /// Each of the seven string-to-string maps starts empty. A setter can replace one with any
    /// dictionary, including null, so the empty-map state holds only until a setter runs.
    /// </summary>
    private Dictionary<string, string> _indexToType;
    private Dictionary<string, string> _portToIndex;
    private Dictionary<string, string> _macToPort;
    private Dictionary<string, string> _indexToName;
    private Dictionary<string, string> _indexToPortMac;
    private Dictionary<string, string> _ipToMac;
    private Dictionary<string, string> _lagToPort;
    public string Ip
    {
      get
      {
        return _ip;
      }
      set
      {
        _ip = value;
      }
    }
    public long Ms
    {
      get
      {
        return _ms;
      }
      set
      {
        _ms = value;
      }
    }
    /// <summary>
    /// The setter swaps in the caller's list object itself, so later changes the caller makes to
    /// that list show up here too.
    /// </summary>
    public List<int> PortsListening
    {
      get
      {
        return _portsListening;
      }
      set
      {
        _portsListening = value;
      }
    }
    public string WebServerType
    {
      get
      {
        return _webServerType;
      }
      set
      {
        _webServerType = value;
      }
    }
    public string SysDescr
    {
      get
      {
        return _sysDescr;
      }
      set
      {
        _sysDescr = value;
      }
    }
    public string SysObjectID
    {
      get
      {
        return _sysObjectID;
      }
      set
      {
        _sysObjectID = value;
      }
    }
    public string Hostname
    {
      get
      {
        return _hostname;
      }
      set
      {
        _hostname = value;
      }
    }
    public ComputerWorker WindowsComputer
    {
      get
      {
        return _windowsComputer;
      }
      set
      {
        _windowsComputer = value;
      }
    }
    public string MacAddress
    {
      get
      {
        return _macAddress;
      }
      set
      {
        _macAddress = value;
      }
    }
    public MyPrinter Printer
    {
      get
      {
        return _printer;
      }
      set
      {
        _printer = value;
      }
    }
    public Dictionary<string, string> IndexToType
    {
      get
      {
        return _indexToType;
      }
      set
      {
        _indexToType = value;
      }
    }
    public Dictionary<string, string> PortToIndex
    {
      get
      {
        return _portToIndex;
      }
      set
      {
        _portToIndex = value;
      }
    }
    public Dictionary<string, string> MacToPort
    {
      get
      {
        return _macToPort;
      }
      set
      {
        _macToPort = value;
      }
    }
    public Dictionary<string, string> IndexToName
    {
      get
      {
        return _indexToName;
      }
      set
      {
        _indexToName = value;
      }
    }
    public Dictionary<string, string> IndexToPortMac
    {
      get
      {
        return _indexToPortMac;
      }
      set
      {
        _indexToPortMac = value;
      }
    }
    public Dictionary<string, string> IpToMac
    {
      get
      {
        return _ipToMac;
      }
      set
      {
        _ipToMac = value;
      }
    }
    public Dictionary<string, string> LagToPort
    {
      get
      {
        return _lagToPort;
      }
      set
      {
        _lagToPort = value;
      }
    }


    /// <summary>
    /// Starts false and stays false unless a caller sets it. Being a public field, it is written
    /// directly rather than through a property.
    /// </summary>
    public bool snmpWorked = false;
    /// <summary>
    /// Unlike snmpWorked, this flag starts true.
    /// </summary>
    public bool nonAd = true;
    /// <summary>
    /// These SNMP-style fields are public fields that start as empty strings rather than null, so
    /// string operations on them work before any value is stored.
    /// </summary>
    public string SysUpTime = "";
    public string SysContact = "";
    public string SysName = "";
    public string SysLocation = "";
    public string SysServices = "";



    /// <summary>
    /// Does no validation: a null ip is stored as given.
    /// </summary>
    public NetData(string ip, long ms)
    {
      _ip = ip;
      _ms = ms;
      _webServerType = "";
      _sysDescr = "";
      _sysObjectID = "";
      _portsListening = new List<int>();
      _hostname = "";
      _windowsComputer = null;
      _macAddress = "";
      _printer = null;
      // The order of these assignments does not matter, since each one creates its own independent
      // empty dictionary.
      _portToIndex = new Dictionary<string, string>();
      _macToPort = new Dictionary<string, string>();
      _indexToName = new Dictionary<string, string>();
      _indexToPortMac = new Dictionary<string, string>();
      _ipToMac = new Dictionary<string, string>();
      _indexToType = new Dictionary<string, string>();
      _lagToPort = new Dictionary<string, string>();
    }
  }
}
