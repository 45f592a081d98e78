/*
 * Holds the display titles of the GDPR worksheets as static string fields. Builders assign one of
 * them to the survey's Name. For example, the Data Analysis builder uses
 * TITLE_DATAANALYSISWORKSHEET and the External Port Use builder uses
 * TITLE_EXTERNALPORTUSEWORKSHEET. These values are plain English text, separate from any localized
 * name a builder sets.
 */
namespace NetworkAssessment.Survey.Builders.GDPR
{
    public static class GdprConstants
    {
        public static string TITLE_COMPLIANCEWORKSHEET = "GDPR Compliance Questionnaire";
        public static string TITLE_ASSETINVENTORYWORKSHEET = "Asset Inventory Worksheet";
        public static string TITLE_INFORMATIONSECURITYROLEASSIGNMENTWORKSHEET = "Information Security Role Assignment Worksheet";
        public static string TITLE_SITEWALKTHROUGHCHECKLIST = "Site Walkthrough Checklist";
        public static string TITLE_ISO27001COMPLIANCEQUESTIONNAIRE = "ISO 27001 Compliance Questionnaire";
        public static string TITLE_USERACCESSREVIEWWORKSHEET = "User Access Review Worksheet";
        public static string TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET = "Personal Data Scan System Selection Worksheet";
        /// <summary>
        /// This is the value ExternalPortUseWorksheetBuilder uses as its survey Name. That builder
        /// sets NameLocalized separately, through its own localization key.
        /// </summary>
        public static string TITLE_EXTERNALPORTUSEWORKSHEET = "External Port Use Worksheet";
        public static string TITLE_PDVALIDATIONWORKSHEET = "Personal Data Validation Worksheet";
        /// <summary>
        /// This is the value DataAnalysisWorksheetBuilder uses as its survey Name.
        /// </summary>
        public static string TITLE_DATAANALYSISWORKSHEET = "Data Analysis Worksheet";
        public static string TITLE_COMPENSATINGWORKSHEET = "Compensating Control Worksheet";
        public static string TITLE_UKCOMPLIANCEWORKSHEET = "UK GDPR Compliance Questionnaire";
    }
}
