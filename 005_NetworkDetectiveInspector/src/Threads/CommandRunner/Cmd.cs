using System.Collections.Generic;

namespace NetworkDetectiveInspector.Threads.CommandRunner
{
    /// <summary>
    /// The command a WorkerThread is running: the opcode and id of its task, the task's parameters
    /// and site parameters with lower-case names, and what goes back to the back end.
    /// </summary>
    public class Cmd
    {
        public int id = -1;
        public string opcode = "";
        public Dictionary<string, string> parameters = new Dictionary<string, string>();
        public Dictionary<string, string> siteParameters = new Dictionary<string, string>();
        public string result = "";
        public List<string> errorList = new List<string>();
        /// <summary>Set when the command already uploaded its result itself.</summary>
        public bool skipSendingResults = false;

        public void Reset()
        {
            id = -1;
            opcode = "";
            parameters = new Dictionary<string, string>();
            siteParameters = new Dictionary<string, string>();
            result = "";
            errorList = new List<string>();
            skipSendingResults = false;
        }
    }
}
