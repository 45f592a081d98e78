namespace NetworkAssessment.aws
{
    /// <summary>An AWS RDSReservedInstance as AwsData reads it from the AWS scan database.</summary>
    public class RDSReservedInstance
    {
        public string ReservedInstanceId { get; set; }
        public string ProductDescription { get; set; }
        public string DBInstanceClass { get; set; }
        public string OfferingType { get; set; }
        public string State { get; set; }
        public bool MultiAZ { get; set; }
        public string StartTime { get; set; }
        public int DurationInSeconds { get; set; }
        public int DBInstanceCount { get; set; }
    }
}
