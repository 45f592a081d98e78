/*
 * Holds one machine's check results as public string fields, each starting as an empty string
 * rather than null.
 */
namespace DataCollectorGui.Analyzer.Controls.PushDeploy
{
    public class AnalyzePushDeploy
    {
        public string ip = "";
        public string computer = "";
        public string inAd = "";
        public string wmiAccess = "";
        public string adminDollarAccess = "";
        public string dotNetInstalled = "";
        public string status = "";
    }
}
