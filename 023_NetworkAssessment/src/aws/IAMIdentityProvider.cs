namespace NetworkAssessment.aws
{
    /// <summary>An AWS IAMIdentityProvider as AwsData reads it from the AWS scan database.</summary>
    public class IAMIdentityProvider
    {
        public string ARN { get; set; }
        public string Type { get; set; }
        public string ValidUntil { get; set; }
        public string Created { get; set; }
    }
}
