/*
 * Holds the AWS compensating control worksheet title as a shared constant.
 */
namespace NetworkAssessment.Survey.Builders.AWS
{
    public class AWSConstants
    {
        public const string TITLE_COMPENSATINGWORKSHEET = "AWS Compensating Control Worksheet";
    }
}
