using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A full backup of a database (recent ones), or the backup size of one month (monthly totals).</summary>
    [Serializable]
    [DataContract(Name = "DatabaseBackup", Namespace = "http://www.evlatro.com")]
    public class DatabaseBackup
    {
        [DataMember] public int Month { get; set; }
        [DataMember] public int UncompressedSizeMb { get; set; }
        [DataMember] public int CompressedSizeMb { get; set; }
        [DataMember] public int ElapsedTimeSeconds { get; set; }
        [DataMember] public DateTime FinishDate { get; set; }

        [DataMember] public decimal CompressionRatio { get; set; }
    }
}
