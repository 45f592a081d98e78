using System.Collections.Generic;

namespace NetworkAssessment.aws
{
    /// <summary>An AWS S3Bucket as AwsData reads it from the AWS scan database.</summary>
    public class S3Bucket
    {
        public string BucketName { get; set; }
        public string CreationDate { get; set; }
        public bool BucketKeyEnabled { get; set; }
        public string EncryptionAlgorithm { get; set; }
        public string Region { get; set; }
        public string Payer { get; set; }
        public string VersioningStatus { get; set; }
        public bool MFADeleteEnabled { get; set; }
        public bool StaticWebsiteHosting { get; set; }
        public string ObjLock { get; set; }
        public bool ServerAccessLogging { get; set; }
        public string TransferAccelerate { get; set; }
        public bool IsPublic { get; set; }
        public double BucketSizeBytes { get; set; }
        public double ObjectCount { get; set; }
        public bool BlockPublicAcls { get; set; }
        public bool BlockPublicPolicy { get; set; }
        public bool IgnorePublicAcls { get; set; }
        public bool RestictPublicBuckets { get; set; }
        public string ARN { get; set; }
        public Dictionary<string, string> Tags { get; set; } = new Dictionary<string, string>();

        public string GetTagValue(string tag)
        {
            return tag != null && Tags != null && Tags.TryGetValue(tag, out string value) ? value : "";
        }
    }
}
