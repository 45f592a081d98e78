using System;

namespace ReportScansResolver.Model
{
    /// <summary>A file kept by a connector: its key (Name), size, label, the device that sent it and when.</summary>
    public class ConnectorFile
    {
        public string Name = "";
        public long Size = 0;
        public string Label = "";
        public string DeviceId = "";
        public DateTime LastModifiedUtc = DateTime.MinValue;
    }
}
