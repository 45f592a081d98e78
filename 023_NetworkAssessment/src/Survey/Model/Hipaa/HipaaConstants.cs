/*
 * Holds fixed display titles for the HIPAA assessment forms, one string per survey, interview or
 * worksheet. Each value is a plain public static string that callers read through the class name,
 * and nothing here computes or checks them.
 */
namespace NetworkAssessment.Survey.Model.Hipaa {
	/// <summary>
	/// The fields are settable statics rather than constants, so their text is read at run time and
	/// any caller can reassign it.
	/// </summary>
	public static class HipaaConstants {
		public static string TITLE_ONSITESURVEY = "HIPAA On-Site Survey";
		public static string TITLE_SITEINTERVIEW = "HIPAA Site Interview";
		public static string TITLE_COMPUTERIDENTIFICATION = "Computer Identification Worksheet";
		public static string TITLE_INACTIVECOMPUTERIDENTIFICATION = "Inactive Computer Identification Worksheet";
		public static string TITLE_USERIDENTIFICATION = "User Identification Worksheet";
		public static string TITLE_NETWORKIDENTIFICATION = "Network Share Identification Worksheet";
		public static string TITLE_SECURITYEXCEPTION = "Security Exception Worksheet";
		public static string TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET = "EPHI Scan System Selection Worksheet";
		public static string TITLE_PDVALIDATIONWORKSHEET = "EPHI Validation Worksheet";
		public static string TITLE_SRA = "SRA Survey";
		public static string TITLE_POLICYANDPROCEDUREVERIFICATION = "HIPAA Policy and Procedures Verification Worksheet";
		public static string TITLE_PRIVACYRULE = "HIPAA Privacy Rule Worksheet";
		public static string TITLE_BREACHNOTIFICATIONRULE = "HIPAA Breach Notification Rule Worksheet";
		public static string TITLE_HIPAA_CCW = "HIPAA Compensating Control Worksheet";
	}
}
