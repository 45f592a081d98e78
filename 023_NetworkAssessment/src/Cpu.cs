using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A processor of a scanned computer (WMI Win32_Processor, or SQL Server's view of the host).</summary>
    [Serializable]
    [DataContract(Name = "Cpu", Namespace = "http://www.evlatro.com")]
    public class Cpu : Diffable
    {
        [DataMember]
        public string Tag { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>Physical cores, as text.</summary>
        [DataMember]
        public string Cores { get; set; }
        /// <summary>MHz; -1 when the scan had no readable value.</summary>
        [DataMember]
        public long MaxClockSpeed { get; set; }
        /// <summary>"64-bit", "32-bit" or empty.</summary>
        [DataMember]
        public string Architecture { get; set; }
        [DataMember]
        public int CacheSizeL2 { get; set; }
        [DataMember]
        public int CacheSizeL3 { get; set; }
        [DataMember]
        public string ExtClock { get; set; }
        [DataMember]
        public int LogicalProcessors { get; set; }
        /// <summary>Logical processors per physical core.</summary>
        [DataMember]
        public int HyperthreadRatio { get; set; }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Tag", "Name", "Cores" };
        }
    }
}
