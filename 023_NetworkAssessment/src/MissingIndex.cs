/*
 * Carries one missing-index suggestion as a data contract. It holds estimated advantage, cost and
 * impact figures, when and how often users sought it, compile count, the target table with its row
 * count, and the equality, inequality and included column lists. Every property is a data member,
 * so all twelve are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    [DataContract(Name = "MissingIndex", Namespace = "http://www.reportvendor.example")]
    [Serializable]
    public class MissingIndex
    {

        [DataMember]
        public decimal IndexAdvantage { get; set; }

        [DataMember]
        public DateTime LastUserSeek { get; set; }

        [DataMember]
        public string DatabaseSchemaTable { get; set; }

        [DataMember]
        public string EqualityColumns { get; set; }

        [DataMember]
        public string InequalityColumns { get; set; }

        [DataMember]
        public string IncludedColumns { get; set; }

        [DataMember]
        public long UniqueCompiles { get; set; }

        [DataMember]
        public long UserSeeks { get; set; }

        [DataMember]
        public decimal AverageTotalUserCost { get; set; }

        [DataMember]
        public decimal AverageUserImpact { get; set; }

        [DataMember]
        public string TableName { get; set; }

        [DataMember]
        public long TableRows { get; set; }

    }
}
