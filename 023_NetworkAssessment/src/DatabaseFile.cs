using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A data or log file of a database, with its volume and I/O stall figures.</summary>
    [Serializable]
    [DataContract(Name = "DatabaseFile", Namespace = "http://www.evlatro.com")]
    public class DatabaseFile
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string PhysicalName { get; set; }
        /// <summary>"ROWS" or "LOG".</summary>
        [DataMember] public string Type { get; set; }
        [DataMember] public string State { get; set; }
        [DataMember] public int TotalSizeMb { get; set; }
        [DataMember] public string VolumeMountPoint { get; set; }
        [DataMember] public long VolumeTotalBytes { get; set; }
        [DataMember] public long VolumeAvailableBytes { get; set; }
        [DataMember] public decimal VolumeSpaceFreePct { get; set; }
        [DataMember] public long IoStallReadMs { get; set; }
        [DataMember] public long NumReads { get; set; }
        [DataMember] public decimal AvgReadStallMs { get; set; }
        [DataMember] public long IoStallWriteMs { get; set; }
        [DataMember] public long NumWrites { get; set; }
        [DataMember] public decimal AvgWriteStallMs { get; set; }
        [DataMember] public long IoStallMs { get; set; }
        [DataMember] public long TotalIo { get; set; }
        [DataMember] public decimal AvgIoStallMs { get; set; }
    }
}
