using NetworkDetectiveInspector.Dtos;

namespace NetworkDetectiveInspector.Threads.Monitor
{
    /// <summary>Keeps the Compliance Monitor on/off state (MonitorStateWorker).</summary>
    public interface IMonitorStateWorker
    {
        MonitorFlaggerDto GetMonitorState();
        void SetMonitorState(MonitorFlaggerDto monitorState);
    }
}
