/*
 * Holds the display titles of the PCI worksheets. Builders assign them to Survey.Name and look
 * surveys up by them, as the deep scan selection builder does with the cardholder data environment
 * title.
 */
using System;

namespace NetworkAssessment.Survey.Builders.PCI
{
	public static class PciConstants
	{
		// TAGS THAT LINK QUESTIONS/TOPICS IN THE LOOKUP OF RESULTS
		public static string TITLE_CARDHOLDERDATAENVIRONMENT = "Cardholder Data Environment ID Worksheet";
		/// <summary>
		/// A title must match a built survey's Name exactly for a lookup by title to find it.
		/// </summary>
		public static string TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES = "Necessary Functions Worksheet";
		public static string TITLE_PRESQ = "PCI Pre-Scan Questionnaire";
		public static string TITLE_POSTQ = "PCI Post-Scan Questionnaire";
		public static string TITLE_EXTERNALPORTSECURITYWORKSHEET = "External Port Security Worksheet";
		public static string TITLE_SERVERFUNCTIONIDWORKSHEET = "Server Function ID Worksheet";
		public static string TITLE_ANTIVIRUSCAPABILITYWORKSHEET = "Antivirus Capability Worksheet";
		public static string TITLE_VERIFYQ = "PCI Verification Questionnaire";
		public static string TITLE_USERIDWORKSHEET = "User Identification Worksheet";
		public static string TITLE_COMPENSATINGCONTROLSWORKSHEET = "Compensating Controls Worksheet";
		public static string TITLE_PANSCANVERIFICATIONWORKSHEET = "PAN Scan Verification Worksheet";
		/// <summary>
		/// The Gate 1 and Gate 2 titles are the names given by Gate1Builder and Gate2Builder.
		/// </summary>
		public static string TITLE_GATE1 = "Gate 1 Completion Worksheet";
		public static string TITLE_GATE2 = "Gate 2 Completion Worksheet";
		/// <summary>
		/// The string reads Deep Scan Selection, and it is this text, not the constant's name, that
		/// is shown and matched.
		/// </summary>
		public static string TITLE_DETAILEDSCANSELECTION = "Deep Scan Selection Worksheet";
	}
}
