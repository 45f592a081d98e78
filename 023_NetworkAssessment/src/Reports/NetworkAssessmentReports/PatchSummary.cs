/*
 * Carries one computer's patch totals as plain mutable counters, all set to zero on construction.
 */
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public class PatchSummary
	{
		/// <summary>
		/// Name and address start as empty strings, not null, unless a caller assigns null.
		/// </summary>
		public string ComputerName = ""; 
		public string Ip = ""; 
		public int MissingSecurityUpdates
		{
			get; 
			set; 
		}
		public int MissingServicePacks
		{
			get; 
			set; 
		}
		public int UnableToScan
		{
			get; 
			set; 
		}
		public PatchSummary()
		{
			MissingSecurityUpdates = 0; 
			MissingServicePacks = 0; 
			UnableToScan = 0; 
		}
	}
}
