using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>One sample of SQL Server's CPU utilisation.</summary>
    [Serializable]
    [DataContract(Name = "Utilization", Namespace = "http://www.evlatro.com")]
    public class Utilization
    {
        [DataMember] public int UtilizationPct { get; set; }
        [DataMember] public DateTime EventTime { get; set; }
    }
}
