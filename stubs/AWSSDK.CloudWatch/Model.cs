// Stand-in for the AWSSDK.CloudWatch model classes (package not served): the members that 006 reads and sets.
using System;
using System.Collections.Generic;

namespace Amazon.CloudWatch.Model
{
    public class ListMetricsRequest { public string Namespace { get; set; } }
    public class ListMetricsResponse { }

    public class GetMetricStatisticsRequest
    {
        public string MetricName { get; set; }
        public string Namespace { get; set; }
        public DateTime StartTimeUtc { get; set; }
        public DateTime EndTimeUtc { get; set; }
        public int Period { get; set; }
        public List<string> Statistics { get; set; }
        public List<Dimension> Dimensions { get; set; }
    }
    public class Dimension { public string Name { get; set; } public string Value { get; set; } }
    public class GetMetricStatisticsResponse { public List<Datapoint> Datapoints { get; set; } = new List<Datapoint>(); }
    public class Datapoint { public DateTime Timestamp { get; set; } public double Sum { get; set; } public double Average { get; set; } }
}
