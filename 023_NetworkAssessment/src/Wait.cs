using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A wait type of a SQL Server instance and its share of the wait time (sys.dm_os_wait_stats).</summary>
    [Serializable]
    [DataContract(Name = "Wait", Namespace = "http://www.evlatro.com")]
    public class Wait
    {
        [DataMember] public string Type { get; set; }
        [DataMember] public decimal TimeSeconds { get; set; }
        [DataMember] public decimal Percentage { get; set; }
    }
}
