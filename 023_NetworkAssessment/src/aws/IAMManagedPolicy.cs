using System.Collections.Generic;

namespace NetworkAssessment.aws
{
    /// <summary>An AWS IAMManagedPolicy as AwsData reads it from the AWS scan database.</summary>
    public class IAMManagedPolicy
    {
        public string PolicyId { get; set; }
        public string PolicyName { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public string CreateDate { get; set; }
        public string UpdatedDate { get; set; }
        public List<IAMGroup> AttachedGroups { get; set; }
        public List<IAMUser> AttachedUsers { get; set; }
        public List<IAMRole> AttachedRoles { get; set; }
    }
}
