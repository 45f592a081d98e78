using System;

namespace NetworkDetectiveHelper.Service.ReporterTransfer.Interfaces
{
    /// <summary>A connector's files as the reporter transfer service lists them.</summary>
    public class ReporterFileInfo
    {
        public string Key = "";
        public long Size = 0;
        public string Label = "";
        public string DeviceId = "";
        public DateTime LastModifiedUtc = DateTime.MinValue;
    }

    /// <summary>The back end's reporter transfer service as the scans resolver uses it: list a connector's files and fetch one.</summary>
    public interface IReporterTransfer
    {
        ReporterFileInfo[] ListConnectorFiles(string cipher, string domain, string user, string pwd, string connectorId, int daysBack);
        byte[] GetFile(string cipher, string domain, string user, string pwd, string key);
    }
}
