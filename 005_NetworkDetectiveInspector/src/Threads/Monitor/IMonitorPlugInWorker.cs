namespace NetworkDetectiveInspector.Threads.Monitor
{
    /// <summary>Runs the Compliance Monitor program (MonitorPlugInWorker).</summary>
    public interface IMonitorPlugInWorker
    {
        void Init(string monitorExe, string workBase);
        string GetVersion();
        MonitorOperationResult RunMonitoring(string benchmarkType);
        MonitorOperationResult RunGetBenchmark(string benchmarkType);
        MonitorOperationResult ClearMonitorData();
    }
}
