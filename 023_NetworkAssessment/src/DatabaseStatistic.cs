/*
 * Holds one statistic's metadata as a data contract. It also provides a comparer that orders
 * statistics by IndexName, for sorting lists of them.
 */
namespace NetworkAssessment
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract(Name = "DatabaseStatistic",
                         Namespace = "http://www.evlatro.com")]
    public class DatabaseStatistic
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string IndexName { get; set; }
        [DataMember]
        public DateTime StatisticDate { get; set; }
        [DataMember]
        public bool AutoCreated { get; set; }
        [DataMember]
        public bool NoRecompute { get; set; }
        [DataMember]
        public bool UserCreated { get; set; }
        [DataMember]
        public Int64 RowCount { get; set; }
    }

    public class DatabaseStatisticComparerByIndexName : IComparer<DatabaseStatistic>
    {
        public int Compare(DatabaseStatistic x, DatabaseStatistic y)
        {
            try
            {
                // If either argument is null, the pair is treated as equal rather than having the
                // null sorted first.
                if (x != null && y != null)
                {
                    // string.CompareTo is culture-sensitive. A null IndexName on x throws here,
                    // and the catch below turns that exception into 0, meaning equal.
                    return x.IndexName.CompareTo(y.IndexName);
                }
                else
                {
                    return 0;
                }
            }
            catch { return 0; }
        }
    }
}
