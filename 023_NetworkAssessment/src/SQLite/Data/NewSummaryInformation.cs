/*
 * Computes the headline counts for an assessment summary from the assessment database. It covers
 * users and local accounts split by state and by logon within thirty days of the run date, groups,
 * three categories of computers with logon splits and per-OS tallies, and server, printer, share,
 * app and risk totals. The constructor fills every public field in one pass, using static helpers
 * that build the WHERE clauses and run the counts; those helpers can also be called on their own.
 * Each 'older than 30 days' figure is a total minus its recent count rather than a separate query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Independentsoft.Office.Word;

namespace NetworkAssessment.SQLite.Data
{
	public class NewSummaryInformation
	{
		#region Servers
		/// <summary>
		/// These counts start at 0 and keep that value if the constructor stops before reaching
		/// them.
		/// </summary>
		public int domainControllers = 0;
		public int organizationalUnits = 0;
		public int usersEnabled = 0;
		public int usersEnabledLoginWithinLast30Days = 0;
		public int usersEnabledLoginOlderThanLast30Days = 0;
		public int usersDisabled = 0;
		public int usersDisabledLoginWithinLast30Days = 0;
		public int usersDisabledLoginOlderThanLast30Days = 0;

		/// <summary>
		/// Local accounts are split like the directory users above, but their recent-logon figures
		/// come from AssessmentData helpers rather than a WHERE clause here.
		/// </summary>
		public int localAccountsEnabled = 0;
		public int localAccountsEnabledLoginWithinLast30Days = 0;
		public int localAccountsEnabledLoginOlderThanLast30Days = 0;
		public int localAccountsDisabled = 0;
		public int localAccountsDisabledLoginWithinLast30Days = 0;
		public int localAccountsDisabledLoginOlderThanLast30Days = 0;

		public int groupsWithUsers = 0;
		public int groupsTotal = 0;
		/// <summary>
		/// Computers fall into three categories: domain members (domainId not -1 and the domain not
		/// a workgroup), workgroup members (domainId above 0 and the domain a workgroup), and other
		/// (domainId -1).
		/// </summary>
		public int DomainComputersIsWorkgroupFalseTotal = 0;
		public int DomainComputersIsWorkgroupFalseLoginWithinLast30Days = 0;
		public int DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days = 0;
		public int WorkgroupComputersTotal = 0;
		public int WorkgroupComputersLoginWithinLast30Days = 0;
		public int WorkgroupComputersLoginOlderThanLast30Days = 0;
		public int OtherComputersTotal = 0;
		public int OtherComputersLoginWithinLast30Days = 0;
		public int OtherComputersLoginOlderThanLast30Days = 0;
		/// <summary>
		/// Maps OS name to computer count for each category. Keys come from
		/// AssessmentData.GetBestComputerOs, and only computers passing Include for the run date
		/// are counted.
		/// </summary>
		public SortedDictionary<string, int> DomainComputersIsWorkgroupFalseOsCounts = new SortedDictionary<string, int>();
		public SortedDictionary<string, int> WorkgroupComputersOsCounts = new SortedDictionary<string, int>();
		public SortedDictionary<string, int> OtherComputersOsCounts = new SortedDictionary<string, int>();
		public int NewNonAdSystems = 0;
		public int mxRecords = 0;
		public int msSqlServers = 0;
		public int webServers = 0;
		public int printers = 0;
		public int exchangeServers = 0;
		public int networkShares = 0;
		public int installedApps = 0;
		public int securityRisks = 0;
		public int listeningPortRisks = 0;

		/// <summary>
		/// All work sits in one try with an empty catch, so an exception part way through leaves
		/// earlier fields set and later ones at their initial values.
		/// </summary>
		public NewSummaryInformation(AssessmentData ad)
		{
			try
			{
				var backTime30Days = GetBackTime30Days(ad);
				ad.db.GetCountFromTable("domainControllers", "", ref domainControllers);
				ad.db.GetCountFromTable("ous", "isOU = 'True'", ref organizationalUnits);
				// The users filter clause is appended directly after each condition, with no
				// separator added here.
				ad.db.GetCountFromTable("users", "access = 'enabled'" + ad.GetUsersFilteredWhereClause(), ref usersEnabled);
				ad.db.GetCountFromTable("users", "access = 'disabled'" + ad.GetUsersFilteredWhereClause(), ref usersDisabled);
				// A user counts as recent when either lastLogon or lastLogonTimestamp is on or
				// after the cutoff, compared as the strings SQLiteDateTime produces.
				ad.db.GetCountFromTable("users", "access = 'enabled' AND (lastLogon >= '"
					+ SQLiteDatabase.SQLiteDateTime(backTime30Days)
					+ "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(backTime30Days) + "')" + ad.GetUsersFilteredWhereClause()
					,
					ref usersEnabledLoginWithinLast30Days);
				ad.db.GetCountFromTable("users", "access = 'disabled' AND (lastLogon >= '"
					+ SQLiteDatabase.SQLiteDateTime(backTime30Days)
					+ "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(backTime30Days) + "')" + ad.GetUsersFilteredWhereClause()
					,
					ref usersDisabledLoginWithinLast30Days);
				// Because these are derived by subtraction, they include accounts that never
				// logged on: 120 enabled with 45 recent gives 75 older.
				usersEnabledLoginOlderThanLast30Days = usersEnabled - usersEnabledLoginWithinLast30Days;
				usersDisabledLoginOlderThanLast30Days = usersDisabled - usersDisabledLoginWithinLast30Days;

				ad.db.GetCountFromTable("localaccounts", "Disabled = 'False'" + ad.GetUsersFilteredWhereClause(), ref localAccountsEnabled);
				ad.db.GetCountFromTable("localaccounts", "Disabled = 'True'" + ad.GetUsersFilteredWhereClause(), ref localAccountsDisabled);
				localAccountsEnabledLoginWithinLast30Days = ad.GetEnabledLocalAccountsWithinThirtyDaysCount();
				localAccountsDisabledLoginWithinLast30Days = ad.GetDisabledLocalAccountsWithinThirtyDaysCount();
				localAccountsEnabledLoginOlderThanLast30Days = localAccountsEnabled - localAccountsEnabledLoginWithinLast30Days;
				localAccountsDisabledLoginOlderThanLast30Days = localAccountsDisabled - localAccountsDisabledLoginWithinLast30Days;

				ad.db.GetCountFromTable("groups", "", ref groupsTotal);
				// A NULL members value does not satisfy != '' in SQL, so only groups with a
				// non-empty members string are counted.
				ad.db.GetCountFromTable("groups", "members != ''", ref groupsWithUsers);
				DomainComputersIsWorkgroupFalseTotal = GetDomainComputersIsWorkgroupFalseTotal(ad);
				DomainComputersIsWorkgroupFalseLoginWithinLast30Days = GetDomainComputersIsWorkgroupFalseLoginWithinLast30Days(backTime30Days, ad);
				DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days = GetComputersLoginOlderThanLast30Days(DomainComputersIsWorkgroupFalseTotal, DomainComputersIsWorkgroupFalseLoginWithinLast30Days);
				DomainComputersIsWorkgroupFalseOsCounts = GetOsAndCountForDomainComputersIsWorkgroupFalse(ad);

				WorkgroupComputersTotal = GetWorkgroupComputersTotal(ad);
				WorkgroupComputersLoginWithinLast30Days = GetWorkgroupComputersLoginWithinLast30Days(backTime30Days, ad);
				WorkgroupComputersLoginOlderThanLast30Days = GetComputersLoginOlderThanLast30Days(WorkgroupComputersTotal, WorkgroupComputersLoginWithinLast30Days);
				WorkgroupComputersOsCounts = GetOsAndCountForWorkgroupComputers(ad);

				OtherComputersTotal = GetOtherComputersTotal(ad);
				OtherComputersLoginWithinLast30Days = GetOtherComputersLoginWithinLast30Days(backTime30Days, ad);
				OtherComputersLoginOlderThanLast30Days = GetComputersLoginOlderThanLast30Days(OtherComputersTotal, OtherComputersLoginWithinLast30Days);
				OtherComputersOsCounts = GetOsAndCountForOtherComputers(ad);

				ad.db.GetCountFromTable("mxRecords", "", ref mxRecords);
				// Sums the Count of every entry's value, so entries holding 2 and 3 items give 5.
				var sqlServers = ad.GetSqlServers();
				foreach (var item in sqlServers)
				{
					msSqlServers += item.Value.Count;
				}
				ad.db.GetCountFromTable("exchangeServers", "", ref exchangeServers);

				NewNonAdSystems = GetNewNonAdSystems(ad);
				printers = ad.GetPrinterCount();
				networkShares = ad.GetWinMacLinuxSharesCount();
				installedApps = ad.GetWinMacLinuxInstalledAppsCount();
				webServers = ad.GetCountWinMacLinuxWebServers();
				// An mbsas row counts as a risk when passwordOutput contains SEVERE or POTENTIAL;
				// SQLite's LIKE ignores ASCII case by default.
				ad.db.GetCountFromTable("mbsas", "passwordOutput like '%SEVERE%' OR passwordOutput like '%POTENTIAL%'", ref securityRisks);
				listeningPortRisks = ad.GetCountRisksFromListeningPortsMacServersListeningPortsLocal();
			}
			catch
			{

			}
		}

		/// <summary>
		/// Subtracts exactly 30 days from runDate and keeps the time of day, giving the cutoff
		/// every recent-logon query uses.
		/// </summary>
		public static DateTime GetBackTime30Days(AssessmentData ad)
		{
			var backTime30Days = ad.runDate.Subtract(new TimeSpan(30, 0, 0, 0));
			return backTime30Days;
		}
		
		public static int GetDomainComputersIsWorkgroupFalseTotal(AssessmentData ad)
		{
			int DomainComputersIsWorkgroupFalseTotal = 0;
			ad.db.GetCountFromTable("computers", GetWhereClauseDomainIdNOTEQUALSNegativeOneANDIsWorkgroupFalse(), ref DomainComputersIsWorkgroupFalseTotal);
			// A count below zero is reported as 0; the workgroup and other totals do the same.
			DomainComputersIsWorkgroupFalseTotal = (DomainComputersIsWorkgroupFalseTotal > 0) ? DomainComputersIsWorkgroupFalseTotal : 0;
			return DomainComputersIsWorkgroupFalseTotal;
		}

		/// <summary>
		/// Shared by the domain total, recent-logon and OS-count queries so all three select the
		/// same rows.
		/// </summary>
		public static string GetWhereClauseDomainIdNOTEQUALSNegativeOneANDIsWorkgroupFalse()
		{ 
			return "domainId != -1 and domainId in (select id from domains where isWorkgroup == 'False')";
		}
		public static int GetDomainComputersIsWorkgroupFalseLoginWithinLast30Days(DateTime backTime30Days, AssessmentData ad)
		{
			int DomainComputersIsWorkgroupFalseLoginWithinLast30Days = 0;
			ad.db.GetCountFromTable("computers", GetWhereClauseDomainIdNOTEQUALSNegativeOneANDIsWorkgroupFalse() + " AND (lastLogon >= '"
				+ SQLiteDatabase.SQLiteDateTime(backTime30Days)
				+ "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(backTime30Days) + "')",
				ref DomainComputersIsWorkgroupFalseLoginWithinLast30Days);
			return DomainComputersIsWorkgroupFalseLoginWithinLast30Days;
		}

		/// <summary>
		/// This subtraction has no floor: 10 total and 4 recent gives 6, and the result goes
		/// negative if the recent count exceeds the total.
		/// </summary>
		public static int GetComputersLoginOlderThanLast30Days(int computersTotal, int computersLoginWithinLast30Days)
		{
			return computersTotal - computersLoginWithinLast30Days;
		}

		public static int GetWorkgroupComputersTotal(AssessmentData ad)
		{
			int WorkgroupComputersTotal = 0;
			ad.db.GetCountFromTable("computers", GetWhereClauseDomainIdAboveZeroANDIsWorkgroupTrue(), ref WorkgroupComputersTotal);
			WorkgroupComputersTotal = (WorkgroupComputersTotal > 0) ? WorkgroupComputersTotal : 0;
			return WorkgroupComputersTotal;
		}
		/// <summary>
		/// Because domainId must be above 0, a computer with domainId 0 is never counted as a
		/// workgroup computer, even if its domain is one.
		/// </summary>
		public static string GetWhereClauseDomainIdAboveZeroANDIsWorkgroupTrue()
		{ 
			
			return " (domainId > 0 and domainId in (select id from domains where isWorkgroup == 'True'))";
		}
		public static int GetOtherComputersTotal(AssessmentData ad)
		{
			int OtherComputersTotal = 0;
			ad.db.GetCountFromTable("computers", GetWhereClauseDomainIdEqualsNegativeOne(), ref OtherComputersTotal);
			OtherComputersTotal = (OtherComputersTotal > 0) ? OtherComputersTotal : 0;
			return OtherComputersTotal;
		}
		/// <summary>
		/// The leading space and parentheses let this clause be joined with AND by the recent-logon
		/// query.
		/// </summary>
		public static string GetWhereClauseDomainIdEqualsNegativeOne()
		{
			return " (domainId == -1)";
		}
		public static int GetWorkgroupComputersLoginWithinLast30Days(DateTime backTime30Days, AssessmentData ad)
		{
			int WorkgroupComputersLoginWithinLast30Days = 0;
			ad.db.GetCountFromTable("computers", GetWhereClauseDomainIdAboveZeroANDIsWorkgroupTrue() + " AND (lastLogon >= '"
				+ SQLiteDatabase.SQLiteDateTime(backTime30Days)
				+ "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(backTime30Days) + "')",
				ref WorkgroupComputersLoginWithinLast30Days);
			return WorkgroupComputersLoginWithinLast30Days;
		}
		public static int GetOtherComputersLoginWithinLast30Days(DateTime backTime30Days, AssessmentData ad)
		{
			int OtherComputersLoginWithinLast30Days = 0;
			ad.db.GetCountFromTable("computers", GetWhereClauseDomainIdEqualsNegativeOne() + " AND (lastLogon >= '"
				+ SQLiteDatabase.SQLiteDateTime(backTime30Days)
				+ "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(backTime30Days) + "')",
				 ref OtherComputersLoginWithinLast30Days);
			return OtherComputersLoginWithinLast30Days;
		}
		/// <summary>
		/// Runs SELECT * over the same rows as the domain total and tallies OS names; any exception
		/// yields an empty dictionary. The workgroup and other variants below work the same way.
		/// </summary>
		public static SortedDictionary<string, int> GetOsAndCountForDomainComputersIsWorkgroupFalse(AssessmentData ad)
		{
			var osCount = new SortedDictionary<string, int>();
			try
			{
				var dt = new DataTable();
				var sql = "SELECT * from computers where " + GetWhereClauseDomainIdNOTEQUALSNegativeOneANDIsWorkgroupFalse();
				osCount = GetOsCountDictUsingQueryAndAssessmentData(sql, ad);
			}
			catch
			{

			}
			return osCount;
		}
		public static SortedDictionary<string, int> GetOsAndCountForWorkgroupComputers(AssessmentData ad)
		{
			var osCount = new SortedDictionary<string, int>();
			try
			{
				var dt = new DataTable();
				var sql = "SELECT * from computers where " + GetWhereClauseDomainIdAboveZeroANDIsWorkgroupTrue();
				osCount = GetOsCountDictUsingQueryAndAssessmentData(sql, ad);
			}
			catch
			{

			}
			return osCount;
		}
		public static SortedDictionary<string, int> GetOsAndCountForOtherComputers(AssessmentData ad)
		{
			var osCount = new SortedDictionary<string, int>();
			try
			{
				var dt = new DataTable();
				var sql = "SELECT * from computers where " + GetWhereClauseDomainIdEqualsNegativeOne();
				osCount = GetOsCountDictUsingQueryAndAssessmentData(sql, ad);
			}
			catch
			{

			}
			return osCount;
		}
		/// <summary>
		/// Each computer's details are loaded to apply Include for the run date, so these tallies
		/// can sum to less than the raw totals, which use no such check.
		/// </summary>
		public static SortedDictionary<string, int> GetOsCountDictUsingQueryAndAssessmentData(string query, AssessmentData ad)
		{
			var outDict = new SortedDictionary<string, int>();
			var dt = new DataTable();
			var msg = ad.db.GetDataTable(query, ref dt);
			foreach (DataRow row in dt.Rows)
			{
				int id = SQLiteDatabase.GetIntFromDataRow(row, "id");
				string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
				string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
				var caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
				var osReleaseId = "";
				// osReleaseId and displayVersion are read in their own try blocks, so if reading
				// one throws it stays an empty string and the row is still tallied.
				try
				{
					osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
				}
				catch (Exception)
				{
				}
				var displayVersion = "";
				try
				{
					displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
				}
				catch (Exception)
				{
				}
				var computer = ad.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
				if (!computer.Include(ad.runDate))
				{
					continue;
				}
				// Rows whose best OS string matches share a key, so two included rows with the
				// same result give that key a count of 2.
				var key = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion);
				if (!outDict.ContainsKey(key)) outDict.Add(key, 0);
				outDict[key]++;
			}
			return outDict;
		}
		/// <summary>
		/// Counts distinct hostnames among non-AD scan records, after the AssessmentData clause
		/// excludes matching computers. The HashSet compares case-sensitively, so 'PC1' and 'pc1'
		/// count twice.
		/// </summary>
		public static int GetNewNonAdSystems(AssessmentData ad)
		{
			var dt = new DataTable();
			ad.db.GetDataTable("select hostname from scanRecords where nonAd = 'True'" + AssessmentData.GetScanRecordsAndClauseExcludingMatchingComputers(), ref dt);
			var computers = new HashSet<string>();
			foreach (DataRow row in dt.Rows)
			{
				var hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");
				computers.Add(hostname);
			}
			return computers.Count;
		}

		#endregion //Servers
		
		/// <summary>
		/// Leaves every count at 0 and every OS dictionary empty.
		/// </summary>
		public NewSummaryInformation(){}

		
	}
}
