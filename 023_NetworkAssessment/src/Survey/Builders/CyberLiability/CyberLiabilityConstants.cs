/*
 * Holds the shared display strings for the cyber liability builders: worksheet titles used as
 * survey names, and insurer names.
 */
namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    public static class CyberLiabilityConstants
    {
        /// <summary>
        /// Builders in this module assign these TITLE_ values to Survey.Name; for example, the
        /// antivirus worksheet uses TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET, so changing a value
        /// changes that survey's name.
        /// </summary>
        public static string TITLE_CYBERLIABILITYWORKSHEET = "Cyber Liability Questionnaire";
        public static string TITLE_INSURANCE_SELECTION_WORKSHEET = "Insurance Selection Worksheet";
        public static string TITLE_USER_REVIEW_WORKSHEET = "User Access Review Worksheet";
        public static string TITLE_COMPENSATINGWORKSHEET = "Compensating Control Worksheet";
        public static string TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET = "Antivirus Verification Worksheet";
        public static string TITLE_FILE_SCAN_SELECTION_WORKSHEET = "File Scan System Selection Worksheet";
        public static string TITLE_FILE_SCAN_VALIDATION_WORKSHEET = "File Scan Validation Worksheet";
        public static string TITLE_EXTERNALPORTUSEWORKSHEET = "External Port Use Worksheet";

        /// <summary>
        /// INSURANCE_TITLE_ values are plain insurer display names, kept separate from the
        /// worksheet titles above.
        /// </summary>
        public static string INSURANCE_TITLE_AIG_APPLICATION = "AIG Application";
        public static string INSURANCE_TITLE_AIG_SELF_ASSESSMENT = "AIG Self-Assessment";
        public static string INSURANCE_TITLE_AXIS = "Axis";
        public static string INSURANCE_TITLE_BCS = "BCS";
        public static string INSURANCE_TITLE_SYSATRA = "Sysatra";
        public static string INSURANCE_TITLE_TELTAVIO = "Teltavio";
        public static string INSURANCE_TITLE_CNA = "CNA";
        public static string INSURANCE_TITLE_TRAVELERS = "Travelers";
        public static string INSURANCE_TITLE_XL_GROUP = "XL Group";
        public static string INSURANCE_TITLE_OTHER = "Other";
    }
}
