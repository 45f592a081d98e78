/*
 * Record of one computer's name, address, directory and access-check results, with every field
 * starting as an empty string.
 */
namespace DataCollectorGui.Analyzer.Controls.NetworkComputers {
  public class AnalyzeNetwork {
    public string ip = "";
    public string computer = "";
    public string inAd = "";
    public string pingable = "";
    public string wmiAccess = "";
    public string wmiRegistryAccess = "";
    public string remoteRegistryAccess = "";
    public string status = "";
  }
}
