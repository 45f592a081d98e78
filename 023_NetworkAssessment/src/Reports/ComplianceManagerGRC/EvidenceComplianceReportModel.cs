namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Datatype for holding the JSON information for the evidence data.
    /// </summary>
    public struct EvidenceCollection {
        /// <summary>
        /// Evidence Type.
        /// </summary>
        /// <value> evidence type. </value>
        public K1EvidenceType EvidenceType { get; set; }

        /// <summary>
        /// Evidence Detail Type.
        /// </summary>
        /// <value> evidence detail type. </value>
        public IEnumerable<K1EvidenceDetailType?> EvidenceDetailType { get; set; }

        /// <summary>
        /// Evidence Metric Type.
        /// </summary>
        /// <value> evidence metric type. </value>
        public IEnumerable<K1EvidenceMetricType> EvidenceMetricType { get; set; }

        /// <summary>
        /// Evidence.
        /// </summary>
        /// <value> evidence. </value>
        public K1Evidence Evidence { get; set; }

        /// <summary>
        /// Evidence Detail.
        /// </summary>
        /// <value> evidence detail. </value>
        public IEnumerable<K1EvidenceDetail> EvidenceDetail { get; set; }

        /// <summary>
        /// Evidence Metric.
        /// </summary>
        /// <value> evidence metric. </value>
        public IEnumerable<K1EvidenceMetric> EvidenceMetric { get; set; }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the evidence type data.
    /// </summary>
    public struct K1EvidenceType {   
        /// <summary>
        /// Id.
        /// </summary>
        /// <value> id. </value>
        public string Id { get; set; }

        /// <summary>
        /// Product Id.
        /// </summary>
        /// <value> product id. </value>
        public int ProductId { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        /// <value> name. </value>
        public string Name { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        /// <value> description. </value>
        public string Description { get; set; }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the evidence detail type data.
    /// </summary>
    public struct K1EvidenceDetailType {
        /// <summary>
        /// Id.
        /// </summary>
        /// <value> id. </value>
        public string Id { get; set; }

        /// <summary>
        /// Evidence Type Id.
        /// </summary>
        /// <value> evidence type id. </value>
        public string K1EvidenceTypeId { get; set; }

        /// <summary>
        /// Title.
        /// </summary>
        /// <value> title. </value>
        public string Title { get; set; }

        /// <summary>
        /// Headers.
        /// </summary>
        /// <value> evidence detail headers collection. </value>
        public IEnumerable<string> Headers { get; set; }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the evidence metric type data.
    /// </summary>
    public struct K1EvidenceMetricType {

        /// <summary>
        /// Id.
        /// </summary>
        /// <value> evidence metric type id. </value>
        public string Id { get; set; }

        /// <summary>
        /// Evidence Type Id.
        /// </summary>
        /// <value> evidence type id. </value>
        public string K1EvidenceTypeId { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        /// <value> evidence metric type name. </value>
        public string Name { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        /// <value> evidence metric type description. </value>
        public string Description { get; set; }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the evidence data.
    /// </summary>
    public struct K1Evidence {
        /// <summary>
        /// Id.
        /// </summary>
        /// <value> evidence id. </value>
        public string Id { get; set; }

        /// <summary>
        /// Evidence Type Id.
        /// </summary>
        /// <value> evidence type id. </value>
        public string K1EvidenceTypeId { get; set; }

        /// <summary>
        /// Evidence Date.
        /// </summary>
        /// <value> evidence date. </value>
        public DateTime? EvidenceDate { get; set; }

        /// <summary>
        /// Modified Date.
        /// </summary>
        /// <value> evidence modified date. </value>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// Current Coverage.
        /// </summary>
        /// <value> evidence current coverage. </value>
        public int CurrentCoverage { get; set; }

        /// <summary>
        /// Total Coverage.
        /// </summary>
        /// <value> evidence total coverage. </value>
        public int TotalCoverage { get; set; }

        /// <summary>
        /// Source Name.
        /// </summary>
        /// <value> evidence source name. </value>
        public string SourceName { get; set; }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the evidence detail data.
    /// </summary>
    public struct K1EvidenceDetail {
        /// <summary>
        /// Evidence Id.
        /// </summary>
        /// <value> evidence id. </value>
        public string K1EvidenceId { get; set; }

        /// <summary>
        /// Evidence Detail Type Id.
        /// </summary>
        /// <value> evidence detail type id. </value>
        public string K1EvidenceDetailTypeId { get; set; }

        /// <summary>
        /// Evidence.
        /// </summary>
        /// <value> evidence. </value>
        public IEnumerable<string> Evidence { get; set; }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the evidence metric data.
    /// </summary>
    public struct K1EvidenceMetric {
        /// <summary>
        /// Evidence Id.
        /// </summary>
        /// <value> evidence id. </value>
        public string K1EvidenceId { get; set; }

        /// <summary>
        /// Evidence Metric Type Id.
        /// </summary>
        /// <value> evidence metric type id. </value>
        public string K1EvidenceMetricTypeId { get; set; }

        /// <summary>
        /// Value.
        /// </summary>
        /// <value> value. </value>
        public int Value { get; set; }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the product data.
    /// </summary>
    public struct K1Product {
        /// <summary>
        /// Id.
        /// </summary>
        /// <value> product id. </value>
        public int Id { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        /// <value> product name. </value>
        public string Name { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        /// <value> product description. </value>
        public string Description { get; set; }
    }
}
