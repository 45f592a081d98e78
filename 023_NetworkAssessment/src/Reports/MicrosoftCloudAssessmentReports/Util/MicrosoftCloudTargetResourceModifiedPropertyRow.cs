/*
 * Holds one changed property of a target resource, with its old and new values as text. The
 * constructor sets all six public fields from its arguments.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTargetResourceModifiedPropertyRow
    {
        public string TargetResourcesId = "";
        public string TargetResourcesDisplayName = "";
        /// <summary>
        /// This starts at -1 rather than 0, but the only constructor always overwrites it with the
        /// caller's id.
        /// </summary>
        public int ModifiedPropertiesId = -1;
        public string ModifiedPropertiesDisplayName = "";
        public string ModifiedPropertiesOldValue = "";
        public string ModifiedPropertiesNewValue = "";

        /// <summary>
        /// Old and new values are stored as passed, with no comparison between them.
        /// </summary>
        public MicrosoftCloudTargetResourceModifiedPropertyRow(string targetResourcesId, string targetResourcesDisplayName, int modifiedPropertiesId, string modifiedPropertiesDisplayName, string modifiedPropertiesOldValue, string modifiedPropertiesNewValue)
        {
            this.TargetResourcesId = targetResourcesId;
            this.TargetResourcesDisplayName = targetResourcesDisplayName;
            this.ModifiedPropertiesId = modifiedPropertiesId;
            this.ModifiedPropertiesDisplayName = modifiedPropertiesDisplayName;
            this.ModifiedPropertiesOldValue = modifiedPropertiesOldValue;
            this.ModifiedPropertiesNewValue = modifiedPropertiesNewValue;
        }
    }
}
