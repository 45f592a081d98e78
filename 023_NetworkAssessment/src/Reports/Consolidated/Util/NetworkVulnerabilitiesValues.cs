/*
 * Grades a computer's network vulnerability exposure from OpenVAS scan results. The grade is based
 * on the highest CVSS score among scans whose IP matches one of the computer's IPv4 addresses. The
 * constructor runs the grading, then reads the letter back from key 7 of the report-card
 * dictionary, the slot that NetworkVulnerabilities fills.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas.OpenVas7;
using System.Collections.Generic;
namespace NetworkAssessment.Reports.Consolidated.Util
{
	public class NetworkVulnerabilitiesValues
	{
		public Computer Computer = null;
		public string OutputGrade = "";
		public string LetterGrade = "";
		public NetworkVulnerabilitiesValues(Computer computer, AssessmentData data, OpenVas7Scan[] scans)
		{
			Dictionary<int, string> reportCardScore = new Dictionary<int, string>();
			string NetworkVulnerabilities = NetworkVulnerabilitiesValues.NetworkVulnerabilities(data, computer, scans, ref reportCardScore);
			Computer = computer;
			OutputGrade = NetworkVulnerabilities;
			LetterGrade = reportCardScore[7];
		}
		#region NetworkVulnerabilities Area
		public static string NetworkVulnerabilities(AssessmentData data, Computer computer, OpenVas7Scan[] scans, ref Dictionary<int, string> reportCardScore)
		{
			// The comma-separated IPv4 list is split and compared exactly against each scan's ip
			// string.
			string[] computerIPs = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses).Split(new char[] { ',' });
			double CVSS = 0;
			bool matched = false;
			foreach (OpenVas7Scan scan in scans)
			{
				string openVasIPAdress = scan.ip;
				foreach (string ipAddress in computerIPs)
				{
					if (openVasIPAdress == ipAddress)
					{
						matched = true;
						if (scan.cvssHighest > CVSS)
						{
							CVSS = scan.cvssHighest;
						}
					}
				}
			}
			// A computer with no matching scan gets "-" instead of a letter. A match whose highest
			// CVSS is 0 still gets graded, as "A".
			if (matched == false)
			{
				if (CVSS == 0)
				{
					reportCardScore.Add(7, "-");
					return "-";
				}
			}
			string grade = SetNetworkVulnerabilitiesGrade(CVSS);
			// Dictionary.Add throws if key 7 already exists, so the caller must pass a dictionary
			// that lacks it.
			reportCardScore.Add(7, grade);
			return grade;
		}
		public static string SetNetworkVulnerabilitiesGrade(double CVSS)
		{
			string score = "A";
			// Branches are checked in order, so 3.95 lands in C before the B range is tried.
			// Traced: 7.5 gives F, 5.0 gives C, 2.5 gives B, and 0.5 stays A.
			if (CVSS >= 7)
			{
				score = "F";
			}
			else if (CVSS <= 6.9 && CVSS >= 3.9)
			{
				score = "C";
			}
			else if (CVSS <= 4 && CVSS >= 1)
			{
				score = "B";
			}
			return score;
		}
		#endregion
	}
}
