namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2DedicatedHost as AwsData reads it from the AWS scan database.</summary>
    public class EC2DedicatedHost
    {
        public string HostId { get; set; }
        public string AvailabilityZone { get; set; }
        public string AvailabilityZoneId { get; set; }
        public string State { get; set; }
        public string InstanceFamily { get; set; }
        public string InstanceType { get; set; }
        public string HostReservationId { get; set; }
        public string OutpostARN { get; set; }
        public string OwnerId { get; set; }
        public string AutoPlacement { get; set; }
        public string HostRecovery { get; set; }
        public string AllocationTime { get; set; }
    }
}
