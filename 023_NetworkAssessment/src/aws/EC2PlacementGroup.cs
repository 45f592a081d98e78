namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2PlacementGroup as AwsData reads it from the AWS scan database.</summary>
    public class EC2PlacementGroup
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
        public string Strategy { get; set; }
        public string State { get; set; }
        public string PartitionCount { get; set; }
        public string GroupARN { get; set; }
    }
}
