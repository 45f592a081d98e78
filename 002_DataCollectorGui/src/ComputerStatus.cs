/*
 * Holds one computer's access-check results as text, a status that starts as "queued for testing",
 * and flags for whether its test has run or is running.
 */
namespace DataCollectorGui
{
    public class ComputerStatus
    {
        public string name = "";
        public string icmpAccess = "";
        public string wmiAccess = "";
        public string registryAccess = "";
        public string fullAccess = "";
        public string status = "queued for testing";
        public string information = "";

        public bool tested = false;
        public bool testRunning = false;
    }
}
