namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// This class represents a task that can be done via AD discovery
    /// </summary>
    public class DiscoveryTask
    {
        public string task = "";
        public string description = "";
        public bool discovered = false;

        public DiscoveryTask(string _task, string _description, bool _discovered)
        {
            task = _task;
            description = _description;
            discovered = _discovered;
        }
    }
}
