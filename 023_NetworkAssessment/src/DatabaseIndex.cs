using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>An index of a database table, with its fragmentation and usage.</summary>
    [Serializable]
    [DataContract(Name = "DatabaseIndex", Namespace = "http://www.evlatro.com")]
    public class DatabaseIndex
    {
        [DataMember] public string DatabaseName { get; set; }
        [DataMember] public string TableName { get; set; }
        [DataMember] public string IndexName { get; set; }
        [DataMember] public long Id { get; set; }
        [DataMember] public string IndexType { get; set; }
        [DataMember] public decimal AverageFragmentationPct { get; set; }
        [DataMember] public long FragmentCount { get; set; }
        [DataMember] public long PageCount { get; set; }
        [DataMember] public long Reads { get; set; }
        [DataMember] public long Writes { get; set; }
        [DataMember] public long FillFactor { get; set; }
    }
}
