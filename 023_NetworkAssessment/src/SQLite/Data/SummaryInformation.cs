/*
 * Holds the counters for an assessment summary, all starting at zero, with user, local account and
 * computer totals split into enabled or disabled and into login within or older than the last 30
 * days. The two sorted dictionaries map text keys to counts and list their keys in sorted order
 * when enumerated.
 */
using System.Collections.Generic;
using NetworkDetectiveHelper;

namespace NetworkAssessment.SQLite.Data
{
    public class SummaryInformation
    {
        public int domainControllers = 0;
        public int organizationalUnits = 0;
        public int usersEnabled = 0;
        public int usersEnabledLoginWithinLast30Days = 0;
        public int usersEnabledLoginOlderThanLast30Days = 0;
        public int usersDisabled = 0;
        public int usersDisabledLoginWithinLast30Days = 0;
        public int usersDisabledLoginOlderThanLast30Days = 0;
        public int localAccountsEnabled = 0;
        public int localAccountsEnabledLoginWithinLast30Days = 0;
        public int localAccountsEnabledLoginOlderThanLast30Days = 0;
        public int localAccountsDisabled = 0;
        public int localAccountsDisabledLoginWithinLast30Days = 0;
        public int localAccountsDisabledLoginOlderThanLast30Days = 0;
        public int groupsWithUsers = 0;
        public int groupsTotal = 0;
        public int computersTotal = 0;
        public int computersLoginWithinLast30Days = 0;
        public int computersLoginOlderThanLast30Days = 0;
        public int nonAdComputersTotal = 0;
        public int nonAdComputersLoginWithinLast30Days = 0;
        public int nonAdComputersLoginOlderThanLast30Days = 0;
        /// <summary>
        /// Unlike the int fields, these dictionaries are never picked up by
        /// SqliteHelper.ObjectToExistingDictionary, which handles only string, integer and boolean
        /// fields.
        /// </summary>
        public SortedDictionary<string, int> osCounts = new SortedDictionary<string, int>();
        public SortedDictionary<string, int> nonAdOsCounts = new SortedDictionary<string, int>();
        public int nonAdSystems = 0;
        public int mxRecords = 0;
        public int msSqlServers = 0;
        public int webServers = 0;
        public int printers = 0;
        public int exchangeServers = 0;
        public int networkShares = 0;
        public int installedApps = 0;
        public int securityRisks = 0;
        public int listeningPortRisks = 0;

    }
}
