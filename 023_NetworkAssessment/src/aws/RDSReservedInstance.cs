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

        public string GetDurationFormatted()
        {
            const int secondsPerYear = 365 * 24 * 3600;
            if (DurationInSeconds > 0 && DurationInSeconds % secondsPerYear == 0)
            {
                int years = DurationInSeconds / secondsPerYear;
                return years + (years == 1 ? " year" : " years");
            }
            int days = DurationInSeconds / (24 * 3600);
            return days + (days == 1 ? " day" : " days");
        }
    }
}
