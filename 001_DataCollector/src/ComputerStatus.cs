/*
 * Plain record of one computer's access-test results and progress; a new instance reads as queued
 * for testing, not yet tested and not running.
 */
namespace DataCollector {
    public class ComputerStatus {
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
