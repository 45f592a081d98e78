/*
 * Carries one audit record paired with one of its target resources, with every value as a string.
 * The constructor copies its seven arguments into the public fields, which otherwise start as
 * empty strings.
 */
using System;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudActivityTypeTargetResourceRow
    {
        public string TargetResourcesId = "";
        public string TargetResourcesDisplayName = "";
        public string DirectoryAuditId = "";
        public string ActivityDateTime = "";
        public string ActivityDisplayName = "";
        public string UserPrincipalName = ""; 
        public string Type = "";

        /// <summary>
        /// Arguments map to fields in declaration order. A null argument replaces the empty-string
        /// default, so a built row may hold nulls.
        /// </summary>
        public MicrosoftCloudActivityTypeTargetResourceRow(string targetResourcesId, string targetResourcesDisplayName, string directoryAuditId, string activityDateTime, string activityDisplayName, string userPrincipalName, string type)
        {
            this.TargetResourcesId = targetResourcesId;
            this.TargetResourcesDisplayName = targetResourcesDisplayName;
            this.DirectoryAuditId = directoryAuditId;
            this.ActivityDateTime = activityDateTime;
            this.ActivityDisplayName = activityDisplayName;
            this.UserPrincipalName = userPrincipalName;
            this.Type = type;
        }
    }
}
