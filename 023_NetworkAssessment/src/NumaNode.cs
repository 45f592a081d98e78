using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A NUMA node of a SQL Server instance (sys.dm_os_nodes).</summary>
    [Serializable]
    [DataContract(Name = "NumaNode", Namespace = "http://www.evlatro.com")]
    public class NumaNode
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string NodeState { get; set; }
        [DataMember] public int MemoryNodeId { get; set; }
        [DataMember] public int OnlineScheduleCount { get; set; }
        [DataMember] public int ActiveWorkerCount { get; set; }
        [DataMember] public int AverageLoadBalance { get; set; }
    }
}
