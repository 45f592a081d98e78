// Stand-in for the AWSSDK.ElasticLoadBalancingV2 model classes (package not served): the members that 006 reads and sets.
using System;
using System.Collections.Generic;

namespace Amazon.ElasticLoadBalancingV2.Model
{
    public class DescribeLoadBalancersRequest { public string Marker { get; set; } }
    public class DescribeLoadBalancersResponse { public List<LoadBalancer> LoadBalancers { get; set; } = new List<LoadBalancer>(); public string NextMarker { get; set; } }
    public class LoadBalancer
    {
        public string LoadBalancerName { get; set; }
        public string LoadBalancerArn { get; set; }
        public string DNSName { get; set; }
        public LoadBalancerState State { get; set; }
        public string VpcId { get; set; }
        public List<AvailabilityZone> AvailabilityZones { get; set; } = new List<AvailabilityZone>();
        public string Type { get; set; }
        public DateTime CreatedTime { get; set; }
    }
    public class LoadBalancerState { public string Code { get; set; } }
    public class AvailabilityZone { public string ZoneName { get; set; } }
}
