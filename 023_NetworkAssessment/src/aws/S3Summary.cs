namespace NetworkAssessment.aws
{
    /// <summary>Totals over the account's S3 buckets, as display text.</summary>
    public class S3Summary
    {
        public string TotalBucketSize { get; set; }
        public string ObjectCount { get; set; }
        public string AvgObjectSize { get; set; }
    }
}
