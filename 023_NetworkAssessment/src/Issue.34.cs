/*
 * Holds the shared, process-wide lookup data and settings for Issue as public static fields.
 * Nothing here runs any logic; every value is built when Issue's static state first initializes,
 * and any code can read it or reassign it afterwards. Each issue family (network, security,
 * Exchange, SQL, Microsoft cloud, BDR) has two dictionaries keyed by the same
 * "TypeName.MemberName" strings. The first turns a code id string into its enum value. The second
 * turns the same string into a three-slot int array of scores, so two lookups with one key give
 * both the enum value and its scores. After these come a map from category ids to display names,
 * some mutable flags and limits, and typed lists of issue kinds for snapshot reports.
 */
using System.Collections.Generic;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Starts as false. It is a static field rather than a const, so every reader sees the
        /// current value at run time rather than a value fixed at compile time. One assignment
        /// anywhere in the process changes it for all later readers, and nothing here ever sets it
        /// back. The field is public and has no lock or volatile marker, so a change made on one
        /// thread may not be seen right away by another thread. None of the tables below depend on
        /// it, so changing it leaves their contents as they are.
        /// </summary>
        public static bool DEMO_MODE = false;

        /// <summary>
        /// Holds a font family name as plain text. The leading underscore does not make it private:
        /// it is public, static and writable, so one assignment changes the default for every later
        /// reader in the process. No check here confirms the name is valid or installed, and
        /// nothing stops it from being set to null or an empty string. Any code that takes this
        /// value should be ready for whatever was last assigned, not only the initial text.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// A display cap that starts at 5. Like the other settings here it is a writable static
        /// int, not a const, so code can raise or lower it at run time, and the new value reaches
        /// every later reader. No range check is made here, so zero or a negative number is
        /// accepted as is. How such a value acts depends on the code that compares counts against
        /// it. Changing this cap has no effect on the separate cap declared on the next line.
        /// </summary>
        public static int COMPROMISED_PASSWORDS_DISPLAY_LIMIT = 5;
        /// <summary>
        /// A second, independent cap that starts at 100, which is twenty times the general limit
        /// above (100 / 5 = 20). The two values are not linked, so changing one leaves the other
        /// unchanged, and code that should follow both limits must set both. Like the general limit
        /// it is writable at run time and is not range-checked, so zero, negative values and very
        /// large values all pass through unchanged.
        /// </summary>
        public static int COMPROMISED_PASSWORDS_DISPLAY_LIMIT_DARKWEBID_SUMMARYSECTIONS = 100;

        /// <summary>
        /// A switch that starts as false. It is a static bool, not a const, so it can be turned on
        /// at run time without a rebuild, and the change reaches every later reader at once. It is
        /// separate from the path on the next line: turning it on does not check or create that
        /// path, and changing the path does not turn this switch on.
        /// </summary>
        public static bool OUTPUT_LOG = false;
        /// <summary>
        /// A verbatim string, so each backslash is kept as a literal character and not read as an
        /// escape. Despite the name, the value is a full path that ends in a file name, not a bare
        /// folder. Code that joins more path parts onto it would therefore be nesting under a file
        /// name. The value is a machine-local Windows path, and nothing here checks that its folder
        /// exists or can be written. It is public and writable, so it can be pointed somewhere else
        /// at run time.
        /// </summary>
        public static string OUTPUT_LOG_DIRECTORY = @"C:\temp\log.txt";

        /// <summary>
        /// Maps each network code id string to its NetworkIssueType value. Each of the 25 keys is
        /// "NetworkIssueType." followed by the name of the member it maps to, so
        /// "NetworkIssueType.TooFewOU" gives NetworkIssueType.TooFewOU. Keys use the default string
        /// comparer, so matching is exact and case-sensitive. The indexer throws
        /// KeyNotFoundException for an unknown key, while TryGetValue returns false instead. The
        /// scores dictionary that follows lists the same 25 keys in the same order. For example,
        /// TooFewOU scores {1, 8, 1}, the lowest severity in the network scores, and the two
        /// MBSAPwd rows reach 100. When adding an issue, add its key to both dictionaries with
        /// identical spelling.
        /// </summary>
        public static Dictionary<string, NetworkIssueType> NetworkIssueTypeByIssueCodeIdDictionary = new Dictionary<string, NetworkIssueType>()
        {
             { "NetworkIssueType.UnsupportedOs" , NetworkIssueType.UnsupportedOs }
            ,{ "NetworkIssueType.UserNotLoggedIn30Days" , NetworkIssueType.UserNotLoggedIn30Days }
            ,{ "NetworkIssueType.PasswordExpiration" , NetworkIssueType.PasswordExpiration }
            ,{ "NetworkIssueType.TooManyDomainAdmins" , NetworkIssueType.TooManyDomainAdmins }
            ,{ "NetworkIssueType.AntiVirusNotInstalled" , NetworkIssueType.AntiVirusNotInstalled }
            ,{ "NetworkIssueType.AntiVirusNotEnabled" , NetworkIssueType.AntiVirusNotEnabled }
            ,{ "NetworkIssueType.AntiVirusNotUpToDate" , NetworkIssueType.AntiVirusNotUpToDate }
            ,{ "NetworkIssueType.AntiSpywareNotInstalled" , NetworkIssueType.AntiSpywareNotInstalled }
            ,{ "NetworkIssueType.AntiSpywareNotUpToDate" , NetworkIssueType.AntiSpywareNotUpToDate }
            ,{ "NetworkIssueType.AntiSpywareNotEnabled" , NetworkIssueType.AntiSpywareNotEnabled }
            ,{ "NetworkIssueType.FewSecurityPatches" , NetworkIssueType.FewSecurityPatches }
            ,{ "NetworkIssueType.LotsSecurityPatches" , NetworkIssueType.LotsSecurityPatches }
            ,{ "NetworkIssueType.ComputerNotLoggedIn30Days" , NetworkIssueType.ComputerNotLoggedIn30Days }
            ,{ "NetworkIssueType.TooFewOU" , NetworkIssueType.TooFewOU }
            ,{ "NetworkIssueType.TooFewDC" , NetworkIssueType.TooFewDC }
            ,{ "NetworkIssueType.NotPopulatedOU" , NetworkIssueType.NotPopulatedOU }
            ,{ "NetworkIssueType.OfflineDC" , NetworkIssueType.OfflineDC }
            ,{ "NetworkIssueType.MBSAPwdPotentialRisk" , NetworkIssueType.MBSAPwdPotentialRisk }
            ,{ "NetworkIssueType.MBSAPwdSevereRisk" , NetworkIssueType.MBSAPwdSevereRisk }
            ,{ "NetworkIssueType.InsecureListeningPorts" , NetworkIssueType.InsecureListeningPorts }
            ,{ "NetworkIssueType.OSExtendedSupport" , NetworkIssueType.OSExtendedSupport }
            ,{ "NetworkIssueType.DHCPErrors" , NetworkIssueType.DHCPErrors }
            ,{ "NetworkIssueType.DiskSpace" , NetworkIssueType.DiskSpace }
            ,{ "NetworkIssueType.UnsupportedOffice" , NetworkIssueType.UnsupportedOffice }
            ,{ "NetworkIssueType.AccountCredentialsPotentiallyCompromised" , NetworkIssueType.AccountCredentialsPotentiallyCompromised }
        };
        
        //Dictionary in the format { NetworkIssueTypeCodeId , [ ProbabilityScoreValue , SeverityScoreValue , OpportunityScoreValue] }
        public static Dictionary<string, int[]> NetworkIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>()
        { 
             { "NetworkIssueType.UnsupportedOs" , new int[] { 3 , 97 , 3} }  
            ,{ "NetworkIssueType.UserNotLoggedIn30Days" , new int[] { 1 , 13 , 1} } 
            ,{ "NetworkIssueType.PasswordExpiration" , new int[] { 1 , 30 , 1} } 
            ,{ "NetworkIssueType.TooManyDomainAdmins" , new int[] { 2 , 35 , 1} } 
            ,{ "NetworkIssueType.AntiVirusNotInstalled" , new int[] { 3 , 94 , 3} } 
            ,{ "NetworkIssueType.AntiVirusNotEnabled" , new int[] { 3 , 92 , 3} }  
            ,{ "NetworkIssueType.AntiVirusNotUpToDate" , new int[] { 3 , 90 , 3} }  
            ,{ "NetworkIssueType.AntiSpywareNotInstalled" , new int[] { 3 , 94 , 3 } }  
            ,{ "NetworkIssueType.AntiSpywareNotUpToDate" , new int[] { 3 , 90 , 3 } }  
            ,{ "NetworkIssueType.AntiSpywareNotEnabled" , new int[] { 3 , 92 , 3 } }
            ,{ "NetworkIssueType.FewSecurityPatches" , new int[] { 3 , 75 , 2} }  
            ,{ "NetworkIssueType.LotsSecurityPatches" , new int[] { 3 , 90 , 3} } 
            ,{ "NetworkIssueType.ComputerNotLoggedIn30Days" , new int[] { 1 , 15 , 1} } 
            ,{ "NetworkIssueType.TooFewOU" , new int[] { 1 , 8 , 1} } 
            ,{ "NetworkIssueType.TooFewDC" , new int[] { 3 , 85 , 3 } } 
            ,{ "NetworkIssueType.NotPopulatedOU" , new int[] { 1 , 10 , 1} } 
            ,{ "NetworkIssueType.OfflineDC" , new int[] { 3 , 88 , 3 } } 
            ,{ "NetworkIssueType.MBSAPwdPotentialRisk" , new int[] { 3 , 100 , 3 } } 
            ,{ "NetworkIssueType.MBSAPwdSevereRisk" , new int[] { 3 , 100 , 3} } 
            ,{ "NetworkIssueType.InsecureListeningPorts" , new int[] { 1 , 10 , 1} }
            ,{ "NetworkIssueType.OSExtendedSupport" , new int[] { 1 , 20 , 1} } 
            ,{ "NetworkIssueType.DHCPErrors" , new int[] { 1 , 45 , 2} } 
            ,{ "NetworkIssueType.DiskSpace" , new int[] { 1 , 68 , 3} }
            ,{ "NetworkIssueType.UnsupportedOffice" , new int[] { 3 , 97 , 3} }  
            ,{ "NetworkIssueType.AccountCredentialsPotentiallyCompromised" , new int[] { 2 , 85 , 3} } 
        };

        /// <summary>
        /// Maps the 18 security code id strings to SecurityIssueType values. It is built the same
        /// way as the network map: each key is the enum type name, a dot, and the member name, and
        /// matching is exact and case-sensitive. The collection initializer calls Add for each row.
        /// A repeated key therefore throws when Issue's static state is built, and every later use
        /// of Issue then fails with a TypeInitializationException, not just lookups into this map.
        /// The scores dictionary below has one row for each of these 18 keys, in the same order.
        /// </summary>
        public static Dictionary<string, SecurityIssueType> SecurityIssueTypeByIssueCodeIdDictionary = new Dictionary<string, SecurityIssueType>()
        {
             { "SecurityIssueType.PasswordComplexityNotEnabled" , SecurityIssueType.PasswordComplexityNotEnabled }
            ,{ "SecurityIssueType.ScreenLockoutTurnedOff" , SecurityIssueType.ScreenLockoutTurnedOff }
            ,{ "SecurityIssueType.ScreenLockoutTooLong" , SecurityIssueType.ScreenLockoutTooLong }
            ,{ "SecurityIssueType.PasswordHistoryNotEnforced" , SecurityIssueType.PasswordHistoryNotEnforced }
            ,{ "SecurityIssueType.PasswordHistorySixPasswords" , SecurityIssueType.PasswordHistorySixPasswords }
            ,{ "SecurityIssueType.PasswordLength" , SecurityIssueType.PasswordLength }
            ,{ "SecurityIssueType.PasswordAge" , SecurityIssueType.PasswordAge }
            ,{ "SecurityIssueType.AccountLockoutDisabled" , SecurityIssueType.AccountLockoutDisabled }
            ,{ "SecurityIssueType.InconsistentPasswordPolicy" , SecurityIssueType.InconsistentPasswordPolicy }
            ,{ "SecurityIssueType.InsecureWifi" , SecurityIssueType.InsecureWifi }
            ,{ "SecurityIssueType.SecurityExternalVulCritical" , SecurityIssueType.SecurityExternalVulCritical }
            ,{ "SecurityIssueType.SecurityExternalVulMedium" , SecurityIssueType.SecurityExternalVulMedium }
            ,{ "SecurityIssueType.SecurityInternalVulCritical" , SecurityIssueType.SecurityInternalVulCritical }
            ,{ "SecurityIssueType.SecurityInternalVulMedium" , SecurityIssueType.SecurityInternalVulMedium }
            ,{ "SecurityIssueType.LeakedProtocols" , SecurityIssueType.LeakedProtocols }
            ,{ "SecurityIssueType.UnrestrictedSystemControlPorts" , SecurityIssueType.UnrestrictedSystemControlPorts }
            ,{ "SecurityIssueType.CompleteLackOfWebFiltering" , SecurityIssueType.CompleteLackOfWebFiltering }
            ,{ "SecurityIssueType.CompromisedPasswords" , SecurityIssueType.CompromisedPasswords }
        };
        /// <summary>
        /// Gives each security code id its three scores, indexed 0, 1 and 2 in the order the
        /// comment on the network scores gives. Slot 0 and slot 2 stay between 1 and 3. Slot 1 runs
        /// from 35 (LeakedProtocols) up to 100 (CompromisedPasswords), and CompromisedPasswords is
        /// the only security row that reaches 100. For example, looking up
        /// "SecurityIssueType.InsecureWifi" returns {1, 50, 1}. Each row is its own array object,
        /// and the dictionary hands back a reference to it, not a copy. Writing into a returned
        /// array therefore changes the score table for every later reader in the process.
        /// </summary>
        public static Dictionary<string, int[]> SecurityIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>()
        {
             { "SecurityIssueType.PasswordComplexityNotEnabled" , new int[] { 3 , 75 , 3} }
            ,{ "SecurityIssueType.ScreenLockoutTurnedOff" , new int[] { 2 , 72 , 2} }
            ,{ "SecurityIssueType.ScreenLockoutTooLong" , new int[] { 2 , 68 , 2} }
            ,{ "SecurityIssueType.PasswordHistoryNotEnforced" , new int[] { 3 , 79 , 3} }
            ,{ "SecurityIssueType.PasswordHistorySixPasswords" , new int[] { 3 , 72 , 3 } }
            ,{ "SecurityIssueType.PasswordLength" , new int[] { 2 , 75 , 3} }
            ,{ "SecurityIssueType.PasswordAge" , new int[] { 1 , 70 , 3} }
            ,{ "SecurityIssueType.AccountLockoutDisabled" , new int[] { 3 , 77 , 3} }
            ,{ "SecurityIssueType.InconsistentPasswordPolicy" , new int[] { 3 , 68 , 3} }
            ,{ "SecurityIssueType.InsecureWifi" , new int[] { 1 , 50 , 1} }
            ,{ "SecurityIssueType.SecurityExternalVulCritical" , new int[] { 3 , 95 , 3} }
            ,{ "SecurityIssueType.SecurityExternalVulMedium" , new int[] { 3 , 70 , 3} } 
            ,{ "SecurityIssueType.SecurityInternalVulCritical" , new int[] { 3 , 95 , 3} }
            ,{ "SecurityIssueType.SecurityInternalVulMedium" , new int[] { 3 , 70 , 3} } 
            ,{ "SecurityIssueType.LeakedProtocols" , new int[] { 1 , 35 , 1} }
            ,{ "SecurityIssueType.UnrestrictedSystemControlPorts" , new int[] { 1 , 45 , 1} } 
            ,{ "SecurityIssueType.CompleteLackOfWebFiltering" , new int[] { 2 , 62 , 2} } 
            ,{ "SecurityIssueType.CompromisedPasswords" , new int[] { 3 , 100 , 3} }
        };

        /// <summary>
        /// Maps the six Exchange code id strings to ExchangeIssueType values, using the same
        /// "TypeName.MemberName" key pattern as the other families. The three quota entries,
        /// MailboxQuota90, MailboxQuota75 and MailboxQuota50, are separate keys with separate enum
        /// values. A lookup only finds the exact threshold named in the string; it never finds the
        /// nearest threshold. The scores dictionary that follows uses the same six keys in the same
        /// order, so any new Exchange issue must go into both.
        /// </summary>
        public static Dictionary<string, ExchangeIssueType> ExchangeIssueTypeByIssueCodeIdDictionary = new Dictionary<string, ExchangeIssueType>()
        {
             { "ExchangeIssueType.EmptyDistributionLists" , ExchangeIssueType.EmptyDistributionLists }
            ,{ "ExchangeIssueType.MailboxNoQuota" , ExchangeIssueType.MailboxNoQuota }
            ,{ "ExchangeIssueType.MailboxQuota90" , ExchangeIssueType.MailboxQuota90 }
            ,{ "ExchangeIssueType.MailboxQuota75" , ExchangeIssueType.MailboxQuota75 }
            ,{ "ExchangeIssueType.MailboxQuota50" , ExchangeIssueType.MailboxQuota50 }
            ,{ "ExchangeIssueType.MailboxDisabled" , ExchangeIssueType.MailboxDisabled }
        };
        /// <summary>
        /// Holds the scores for the Exchange issues. Across the three quota rows, slots 0 and 1
        /// fall as the number in the key falls, while slot 2 stays at 3: MailboxQuota90 is {3, 90,
        /// 3}, MailboxQuota75 is {2, 65, 3} and MailboxQuota50 is {1, 35, 3}. MailboxDisabled has
        /// the highest severity, {3, 100, 3}. EmptyDistributionLists and MailboxNoQuota share the
        /// lowest row, {1, 20, 1}. Those two rows are equal in value but are two separate arrays,
        /// so editing one does not change the other.
        /// </summary>
        public static Dictionary<string, int[]> ExchangeIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>()
        {
             { "ExchangeIssueType.EmptyDistributionLists" , new int[] { 1 , 20 , 1} }
            ,{ "ExchangeIssueType.MailboxNoQuota" , new int[] { 1 , 20 , 1} }
            ,{ "ExchangeIssueType.MailboxQuota90" , new int[] { 3 , 90 , 3} }
            ,{ "ExchangeIssueType.MailboxQuota75" , new int[] { 2 , 65 , 3} }
            ,{ "ExchangeIssueType.MailboxQuota50" , new int[] { 1 , 35 , 3} }
            ,{ "ExchangeIssueType.MailboxDisabled" , new int[] { 3 , 100 , 3} }
        };

        /// <summary>
        /// Maps the 18 SQL code id strings to SQLIssueType values, using the same key pattern as
        /// the other families. Keys such as "SQLIssueType.CLR" keep the member name's exact casing,
        /// so a lookup with "SQLIssueType.Clr" misses and, through the indexer, throws
        /// KeyNotFoundException. The scores dictionary that follows repeats these 18 keys in the
        /// same order.
        /// </summary>
        public static Dictionary<string, SQLIssueType> SQLIssueTypeByIssueCodeIdDictionary = new Dictionary<string, SQLIssueType>()
        {
             { "SQLIssueType.BackupCompression" , SQLIssueType.BackupCompression }
            ,{ "SQLIssueType.CLR" , SQLIssueType.CLR }
            ,{ "SQLIssueType.LightweightPooling" , SQLIssueType.LightweightPooling }
            ,{ "SQLIssueType.PriorityBoost" , SQLIssueType.PriorityBoost }
            ,{ "SQLIssueType.AdHocWorkloads" , SQLIssueType.AdHocWorkloads }
            ,{ "SQLIssueType.AutoShrink" , SQLIssueType.AutoShrink }
            ,{ "SQLIssueType.AutoClose" , SQLIssueType.AutoClose }
            ,{ "SQLIssueType.DataAndLogFilePlacement" , SQLIssueType.DataAndLogFilePlacement }
            ,{ "SQLIssueType.FilePlacementOnOSDrive" , SQLIssueType.FilePlacementOnOSDrive }
            ,{ "SQLIssueType.TempDbPlacement" , SQLIssueType.TempDbPlacement }
            ,{ "SQLIssueType.AvailableDiskSpace" , SQLIssueType.AvailableDiskSpace }
            ,{ "SQLIssueType.AvailableDiskSpaceTrend" , SQLIssueType.AvailableDiskSpaceTrend }
            ,{ "SQLIssueType.IOStalls" , SQLIssueType.IOStalls }
            ,{ "SQLIssueType.SignalWaits" , SQLIssueType.SignalWaits }
            ,{ "SQLIssueType.AverageCurrentTasks" , SQLIssueType.AverageCurrentTasks }
            ,{ "SQLIssueType.PhysicalMemoryAvailable" , SQLIssueType.PhysicalMemoryAvailable }
            ,{ "SQLIssueType.SQLServerAgentRunning" , SQLIssueType.SQLServerAgentRunning }
            ,{ "SQLIssueType.FailedJobs" , SQLIssueType.FailedJobs }
        };
        /// <summary>
        /// Every SQL row has the same three scores, {3, 100, 3}. These numbers therefore cannot
        /// tell one SQL issue apart from another: sorting or ranking SQL issues by any of the three
        /// slots gives a tie at every position. The rows are still separate array objects, one per
        /// key, so changing one issue's numbers at run time or in this table affects that issue
        /// alone.
        /// </summary>
        public static Dictionary<string, int[]> SQLIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>()
        {
             { "SQLIssueType.BackupCompression" , new int[] { 3 , 100 , 3} }  
            ,{ "SQLIssueType.CLR" , new int[] { 3 , 100 , 3} }  
            ,{ "SQLIssueType.LightweightPooling" , new int[] { 3 , 100 , 3} }   
            ,{ "SQLIssueType.PriorityBoost" , new int[] { 3 , 100 , 3 } }  
            ,{ "SQLIssueType.AdHocWorkloads" , new int[] { 3 , 100 , 3} } 
            ,{ "SQLIssueType.AutoShrink" , new int[] { 3 , 100 , 3 } }  
            ,{ "SQLIssueType.AutoClose" , new int[] { 3 , 100 , 3} }  
            ,{ "SQLIssueType.DataAndLogFilePlacement" , new int[] { 3 , 100 , 3} } 
            ,{ "SQLIssueType.FilePlacementOnOSDrive" , new int[] { 3 , 100 , 3} } 
            ,{ "SQLIssueType.TempDbPlacement" , new int[] { 3 , 100 , 3 } } 
            ,{ "SQLIssueType.AvailableDiskSpace" , new int[] { 3 , 100 , 3} }
            ,{ "SQLIssueType.AvailableDiskSpaceTrend" , new int[] { 3 , 100 , 3} }
            ,{ "SQLIssueType.IOStalls" , new int[] { 3 , 100 , 3} }  
            ,{ "SQLIssueType.SignalWaits" , new int[] { 3 , 100 , 3} }  
            ,{ "SQLIssueType.AverageCurrentTasks" , new int[] { 3 , 100 , 3} } 
            ,{ "SQLIssueType.PhysicalMemoryAvailable" , new int[] { 3 , 100 , 3} } 
            ,{ "SQLIssueType.SQLServerAgentRunning" , new int[] { 3 , 100 , 3} }  
            ,{ "SQLIssueType.FailedJobs" , new int[] { 3 , 100 , 3} }  
        };

        /// <summary>
        /// Maps each Microsoft cloud code id string to its MicrosoftCloudIssueType value, with the
        /// same "TypeName.MemberName" key pattern. Member names here mix casing styles and
        /// prefixes, such as AATP_, Mcas, meeting_, scid_, mdo_, exo_, mip_, spo_ and dlp_. Keys
        /// must match each name exactly as written here, including case and spelling. The scid_
        /// rows are not in numeric order, which has no effect on lookup. In the scores dictionary
        /// below, the first four rows are {3, 90, 3}, {3, 75, 3}, {3, 85, 3} and {1, 25, 1}, and
        /// every later row is {3, 90, 3}.
        /// </summary>
        public static Dictionary<string, MicrosoftCloudIssueType> MicrosoftCloudIssueTypeByIssueCodeIdDictionary = new Dictionary<string, MicrosoftCloudIssueType>()
        {
             { "MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days" , MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days }
            ,{ "MicrosoftCloudIssueType.EnabledGroupNotSyncing" , MicrosoftCloudIssueType.EnabledGroupNotSyncing }
            ,{ "MicrosoftCloudIssueType.UnverifiedDomain" , MicrosoftCloudIssueType.UnverifiedDomain }
            ,{ "MicrosoftCloudIssueType.TeamsGuestAllowedToCreateRemoveChannels" , MicrosoftCloudIssueType.TeamsGuestAllowedToCreateRemoveChannels }
            ,{ "MicrosoftCloudIssueType.AdminMFAV2" , MicrosoftCloudIssueType.AdminMFAV2 }
            ,{ "MicrosoftCloudIssueType.BlockLegacyAuthentication" , MicrosoftCloudIssueType.BlockLegacyAuthentication }
            ,{ "MicrosoftCloudIssueType.CustomerLockBoxEnabled" , MicrosoftCloudIssueType.CustomerLockBoxEnabled }
            ,{ "MicrosoftCloudIssueType.DLPEnabled" , MicrosoftCloudIssueType.DLPEnabled }
            ,{ "MicrosoftCloudIssueType.IRMDocs" , MicrosoftCloudIssueType.IRMDocs }
            ,{ "MicrosoftCloudIssueType.InactiveAccounts" , MicrosoftCloudIssueType.InactiveAccounts }
            ,{ "MicrosoftCloudIssueType.IntegratedApps" , MicrosoftCloudIssueType.IntegratedApps }
            ,{ "MicrosoftCloudIssueType.MFARegistrationV2" , MicrosoftCloudIssueType.MFARegistrationV2 }
            ,{ "MicrosoftCloudIssueType.ManyAdmins" , MicrosoftCloudIssueType.ManyAdmins }
            ,{ "MicrosoftCloudIssueType.OneAdmin" , MicrosoftCloudIssueType.OneAdmin }
            ,{ "MicrosoftCloudIssueType.PWAgePolicyNew" , MicrosoftCloudIssueType.PWAgePolicyNew }
            ,{ "MicrosoftCloudIssueType.PasswordHashSync" , MicrosoftCloudIssueType.PasswordHashSync }
            ,{ "MicrosoftCloudIssueType.RoleOverlap" , MicrosoftCloudIssueType.RoleOverlap }
            ,{ "MicrosoftCloudIssueType.SelfServicePasswordReset" , MicrosoftCloudIssueType.SelfServicePasswordReset }
            ,{ "MicrosoftCloudIssueType.SigninRiskPolicy" , MicrosoftCloudIssueType.SigninRiskPolicy }
            ,{ "MicrosoftCloudIssueType.TLSDeprecation" , MicrosoftCloudIssueType.TLSDeprecation }
            ,{ "MicrosoftCloudIssueType.UserRiskPolicy" , MicrosoftCloudIssueType.UserRiskPolicy }
            ,{ "MicrosoftCloudIssueType.AATP_AuditPolicyMA" , MicrosoftCloudIssueType.AATP_AuditPolicyMA }
            ,{ "MicrosoftCloudIssueType.AATP_HoneyToken" , MicrosoftCloudIssueType.AATP_HoneyToken }
            ,{ "MicrosoftCloudIssueType.AATP_Sensor" , MicrosoftCloudIssueType.AATP_Sensor }
            ,{ "MicrosoftCloudIssueType.AATP_Vpn" , MicrosoftCloudIssueType.AATP_Vpn }
            ,{ "MicrosoftCloudIssueType.AATP_Wdatp" , MicrosoftCloudIssueType.AATP_Wdatp }
            ,{ "MicrosoftCloudIssueType.AATP_ClearText" , MicrosoftCloudIssueType.AATP_ClearText }
            ,{ "MicrosoftCloudIssueType.AATP_DormantAccounts" , MicrosoftCloudIssueType.AATP_DormantAccounts }
            ,{ "MicrosoftCloudIssueType.AATP_KerberosDelegations" , MicrosoftCloudIssueType.AATP_KerberosDelegations }
            ,{ "MicrosoftCloudIssueType.AATP_LegacyProtocols" , MicrosoftCloudIssueType.AATP_LegacyProtocols }
            ,{ "MicrosoftCloudIssueType.AATP_PrintSpooler" , MicrosoftCloudIssueType.AATP_PrintSpooler }
            ,{ "MicrosoftCloudIssueType.AATP_WeakCipher" , MicrosoftCloudIssueType.AATP_WeakCipher }
            ,{ "MicrosoftCloudIssueType.McasCloudAppMonitoring" , MicrosoftCloudIssueType.McasCloudAppMonitoring }
            ,{ "MicrosoftCloudIssueType.McasCloudAppNotification" , MicrosoftCloudIssueType.McasCloudAppNotification }
            ,{ "MicrosoftCloudIssueType.McasCutomActivityPolicy" , MicrosoftCloudIssueType.McasCutomActivityPolicy }
            ,{ "MicrosoftCloudIssueType.McasFirewallLogUpload" , MicrosoftCloudIssueType.McasFirewallLogUpload }
            ,{ "MicrosoftCloudIssueType.McasOAuthAppNotification" , MicrosoftCloudIssueType.McasOAuthAppNotification }
            ,{ "MicrosoftCloudIssueType.meeting_restrictanonymousjoin_v1" , MicrosoftCloudIssueType.meeting_restrictanonymousjoin_v1 }
            ,{ "MicrosoftCloudIssueType.scid_15" , MicrosoftCloudIssueType.scid_15 }
            ,{ "MicrosoftCloudIssueType.scid_16" , MicrosoftCloudIssueType.scid_16 }
            ,{ "MicrosoftCloudIssueType.scid_17" , MicrosoftCloudIssueType.scid_17 }
            ,{ "MicrosoftCloudIssueType.scid_19" , MicrosoftCloudIssueType.scid_19 }
            ,{ "MicrosoftCloudIssueType.scid_2000" , MicrosoftCloudIssueType.scid_2000 }
            ,{ "MicrosoftCloudIssueType.scid_2001" , MicrosoftCloudIssueType.scid_2001 }
            ,{ "MicrosoftCloudIssueType.scid_2002" , MicrosoftCloudIssueType.scid_2002 }
            ,{ "MicrosoftCloudIssueType.scid_2003" , MicrosoftCloudIssueType.scid_2003 }
            ,{ "MicrosoftCloudIssueType.scid_2004" , MicrosoftCloudIssueType.scid_2004 }
            ,{ "MicrosoftCloudIssueType.scid_2010" , MicrosoftCloudIssueType.scid_2010 }
            ,{ "MicrosoftCloudIssueType.scid_2011" , MicrosoftCloudIssueType.scid_2011 }
            ,{ "MicrosoftCloudIssueType.scid_2012" , MicrosoftCloudIssueType.scid_2012 }
            ,{ "MicrosoftCloudIssueType.scid_2013" , MicrosoftCloudIssueType.scid_2013 }
            ,{ "MicrosoftCloudIssueType.scid_2014" , MicrosoftCloudIssueType.scid_2014 }
            ,{ "MicrosoftCloudIssueType.scid_2016" , MicrosoftCloudIssueType.scid_2016 }
            ,{ "MicrosoftCloudIssueType.scid_2020" , MicrosoftCloudIssueType.scid_2020 }
            ,{ "MicrosoftCloudIssueType.scid_2021" , MicrosoftCloudIssueType.scid_2021 }
            ,{ "MicrosoftCloudIssueType.scid_2051" , MicrosoftCloudIssueType.scid_2051 }
            ,{ "MicrosoftCloudIssueType.scid_2060" , MicrosoftCloudIssueType.scid_2060 }
            ,{ "MicrosoftCloudIssueType.scid_2061" , MicrosoftCloudIssueType.scid_2061 }
            ,{ "MicrosoftCloudIssueType.scid_2070" , MicrosoftCloudIssueType.scid_2070 }
            ,{ "MicrosoftCloudIssueType.scid_2071" , MicrosoftCloudIssueType.scid_2071 }
            ,{ "MicrosoftCloudIssueType.scid_2072" , MicrosoftCloudIssueType.scid_2072 }
            ,{ "MicrosoftCloudIssueType.scid_2073" , MicrosoftCloudIssueType.scid_2073 }
            ,{ "MicrosoftCloudIssueType.scid_2080" , MicrosoftCloudIssueType.scid_2080 }
            ,{ "MicrosoftCloudIssueType.scid_2090" , MicrosoftCloudIssueType.scid_2090 }
            ,{ "MicrosoftCloudIssueType.scid_2091" , MicrosoftCloudIssueType.scid_2091 }
            ,{ "MicrosoftCloudIssueType.scid_2093" , MicrosoftCloudIssueType.scid_2093 }
            ,{ "MicrosoftCloudIssueType.scid_21" , MicrosoftCloudIssueType.scid_21 }
            ,{ "MicrosoftCloudIssueType.scid_22" , MicrosoftCloudIssueType.scid_22 }
            ,{ "MicrosoftCloudIssueType.scid_23" , MicrosoftCloudIssueType.scid_23 }
            ,{ "MicrosoftCloudIssueType.scid_24" , MicrosoftCloudIssueType.scid_24 }
            ,{ "MicrosoftCloudIssueType.scid_25" , MicrosoftCloudIssueType.scid_25 }
            ,{ "MicrosoftCloudIssueType.scid_2500" , MicrosoftCloudIssueType.scid_2500 }
            ,{ "MicrosoftCloudIssueType.scid_2501" , MicrosoftCloudIssueType.scid_2501 }
            ,{ "MicrosoftCloudIssueType.scid_2502" , MicrosoftCloudIssueType.scid_2502 }
            ,{ "MicrosoftCloudIssueType.scid_2503" , MicrosoftCloudIssueType.scid_2503 }
            ,{ "MicrosoftCloudIssueType.scid_2504" , MicrosoftCloudIssueType.scid_2504 }
            ,{ "MicrosoftCloudIssueType.scid_2505" , MicrosoftCloudIssueType.scid_2505 }
            ,{ "MicrosoftCloudIssueType.scid_2506" , MicrosoftCloudIssueType.scid_2506 }
            ,{ "MicrosoftCloudIssueType.scid_2507" , MicrosoftCloudIssueType.scid_2507 }
            ,{ "MicrosoftCloudIssueType.scid_2508" , MicrosoftCloudIssueType.scid_2508 }
            ,{ "MicrosoftCloudIssueType.scid_2509" , MicrosoftCloudIssueType.scid_2509 }
            ,{ "MicrosoftCloudIssueType.scid_2510" , MicrosoftCloudIssueType.scid_2510 }
            ,{ "MicrosoftCloudIssueType.scid_2511" , MicrosoftCloudIssueType.scid_2511 }
            ,{ "MicrosoftCloudIssueType.scid_2512" , MicrosoftCloudIssueType.scid_2512 }
            ,{ "MicrosoftCloudIssueType.scid_2513" , MicrosoftCloudIssueType.scid_2513 }
            ,{ "MicrosoftCloudIssueType.scid_2514" , MicrosoftCloudIssueType.scid_2514 }
            ,{ "MicrosoftCloudIssueType.scid_2515" , MicrosoftCloudIssueType.scid_2515 }
            ,{ "MicrosoftCloudIssueType.scid_26" , MicrosoftCloudIssueType.scid_26 }
            ,{ "MicrosoftCloudIssueType.scid_27" , MicrosoftCloudIssueType.scid_27 }
            ,{ "MicrosoftCloudIssueType.scid_29" , MicrosoftCloudIssueType.scid_29 }
            ,{ "MicrosoftCloudIssueType.scid_30" , MicrosoftCloudIssueType.scid_30 }
            ,{ "MicrosoftCloudIssueType.scid_3010" , MicrosoftCloudIssueType.scid_3010 }
            ,{ "MicrosoftCloudIssueType.scid_3011" , MicrosoftCloudIssueType.scid_3011 }
            ,{ "MicrosoftCloudIssueType.scid_32" , MicrosoftCloudIssueType.scid_32 }
            ,{ "MicrosoftCloudIssueType.scid_33" , MicrosoftCloudIssueType.scid_33 }
            ,{ "MicrosoftCloudIssueType.scid_34" , MicrosoftCloudIssueType.scid_34 }
            ,{ "MicrosoftCloudIssueType.scid_35" , MicrosoftCloudIssueType.scid_35 }
            ,{ "MicrosoftCloudIssueType.scid_36" , MicrosoftCloudIssueType.scid_36 }
            ,{ "MicrosoftCloudIssueType.scid_37" , MicrosoftCloudIssueType.scid_37 }
            ,{ "MicrosoftCloudIssueType.scid_38" , MicrosoftCloudIssueType.scid_38 }
            ,{ "MicrosoftCloudIssueType.scid_39" , MicrosoftCloudIssueType.scid_39 }
            ,{ "MicrosoftCloudIssueType.scid_40" , MicrosoftCloudIssueType.scid_40 }
            ,{ "MicrosoftCloudIssueType.scid_43" , MicrosoftCloudIssueType.scid_43 }
            ,{ "MicrosoftCloudIssueType.scid_46" , MicrosoftCloudIssueType.scid_46 }
            ,{ "MicrosoftCloudIssueType.scid_49" , MicrosoftCloudIssueType.scid_49 }
            ,{ "MicrosoftCloudIssueType.scid_50" , MicrosoftCloudIssueType.scid_50 }
            ,{ "MicrosoftCloudIssueType.scid_51" , MicrosoftCloudIssueType.scid_51 }
            ,{ "MicrosoftCloudIssueType.scid_52" , MicrosoftCloudIssueType.scid_52 }
            ,{ "MicrosoftCloudIssueType.scid_53" , MicrosoftCloudIssueType.scid_53 }
            ,{ "MicrosoftCloudIssueType.scid_54" , MicrosoftCloudIssueType.scid_54 }
            ,{ "MicrosoftCloudIssueType.scid_57" , MicrosoftCloudIssueType.scid_57 }
            ,{ "MicrosoftCloudIssueType.scid_58" , MicrosoftCloudIssueType.scid_58 }
            ,{ "MicrosoftCloudIssueType.scid_59" , MicrosoftCloudIssueType.scid_59 }
            ,{ "MicrosoftCloudIssueType.scid_60" , MicrosoftCloudIssueType.scid_60 }
            ,{ "MicrosoftCloudIssueType.scid_61" , MicrosoftCloudIssueType.scid_61 }
            ,{ "MicrosoftCloudIssueType.scid_62" , MicrosoftCloudIssueType.scid_62 }
            ,{ "MicrosoftCloudIssueType.scid_63" , MicrosoftCloudIssueType.scid_63 }
            ,{ "MicrosoftCloudIssueType.scid_64" , MicrosoftCloudIssueType.scid_64 }
            ,{ "MicrosoftCloudIssueType.scid_65" , MicrosoftCloudIssueType.scid_65 }
            ,{ "MicrosoftCloudIssueType.scid_66" , MicrosoftCloudIssueType.scid_66 }
            ,{ "MicrosoftCloudIssueType.scid_67" , MicrosoftCloudIssueType.scid_67 }
            ,{ "MicrosoftCloudIssueType.scid_68" , MicrosoftCloudIssueType.scid_68 }
            ,{ "MicrosoftCloudIssueType.scid_69" , MicrosoftCloudIssueType.scid_69 }
            ,{ "MicrosoftCloudIssueType.scid_70" , MicrosoftCloudIssueType.scid_70 }
            ,{ "MicrosoftCloudIssueType.scid_71" , MicrosoftCloudIssueType.scid_71 }
            ,{ "MicrosoftCloudIssueType.scid_72" , MicrosoftCloudIssueType.scid_72 }
            ,{ "MicrosoftCloudIssueType.scid_73" , MicrosoftCloudIssueType.scid_73 }
            ,{ "MicrosoftCloudIssueType.scid_74" , MicrosoftCloudIssueType.scid_74 }
            ,{ "MicrosoftCloudIssueType.scid_75" , MicrosoftCloudIssueType.scid_75 }
            ,{ "MicrosoftCloudIssueType.scid_76" , MicrosoftCloudIssueType.scid_76 }
            ,{ "MicrosoftCloudIssueType.scid_79" , MicrosoftCloudIssueType.scid_79 }
            ,{ "MicrosoftCloudIssueType.scid_80" , MicrosoftCloudIssueType.scid_80 }
            ,{ "MicrosoftCloudIssueType.scid_81" , MicrosoftCloudIssueType.scid_81 }
            ,{ "MicrosoftCloudIssueType.scid_82" , MicrosoftCloudIssueType.scid_82 }
            ,{ "MicrosoftCloudIssueType.scid_83" , MicrosoftCloudIssueType.scid_83 }
            ,{ "MicrosoftCloudIssueType.scid_84" , MicrosoftCloudIssueType.scid_84 }
            ,{ "MicrosoftCloudIssueType.scid_85" , MicrosoftCloudIssueType.scid_85 }
            ,{ "MicrosoftCloudIssueType.scid_87" , MicrosoftCloudIssueType.scid_87 }
            ,{ "MicrosoftCloudIssueType.scid_88" , MicrosoftCloudIssueType.scid_88 }
            ,{ "MicrosoftCloudIssueType.scid_90" , MicrosoftCloudIssueType.scid_90 }
            ,{ "MicrosoftCloudIssueType.scid_91" , MicrosoftCloudIssueType.scid_91 }
            ,{ "MicrosoftCloudIssueType.scid_92" , MicrosoftCloudIssueType.scid_92 }
            ,{ "MicrosoftCloudIssueType.scid_93" , MicrosoftCloudIssueType.scid_93 }
            ,{ "MicrosoftCloudIssueType.scid_94" , MicrosoftCloudIssueType.scid_94 }
            ,{ "MicrosoftCloudIssueType.scid_95" , MicrosoftCloudIssueType.scid_95 }
            ,{ "MicrosoftCloudIssueType.scid_96" , MicrosoftCloudIssueType.scid_96 }
            ,{ "MicrosoftCloudIssueType.scid_97" , MicrosoftCloudIssueType.scid_97 }
            ,{ "MicrosoftCloudIssueType.meeting_anonymousstartmeeting_v1" , MicrosoftCloudIssueType.meeting_anonymousstartmeeting_v1 }
            ,{ "MicrosoftCloudIssueType.meeting_autoadmitusers_v1" , MicrosoftCloudIssueType.meeting_autoadmitusers_v1 }
            ,{ "MicrosoftCloudIssueType.meeting_externalrequestcontrol_v1" , MicrosoftCloudIssueType.meeting_externalrequestcontrol_v1 }
            ,{ "MicrosoftCloudIssueType.meeting_pstnusersbypasslobby_v1" , MicrosoftCloudIssueType.meeting_pstnusersbypasslobby_v1 }
            ,{ "MicrosoftCloudIssueType.meeting_designatedpresenter_v1" , MicrosoftCloudIssueType.meeting_designatedpresenter_v1 }
            ,{ "MicrosoftCloudIssueType.mdo_zapmalware" , MicrosoftCloudIssueType.mdo_zapmalware }
            ,{ "MicrosoftCloudIssueType.mdo_commonattachmentsfilter" , MicrosoftCloudIssueType.mdo_commonattachmentsfilter }
            ,{ "MicrosoftCloudIssueType.mdo_zapphish" , MicrosoftCloudIssueType.mdo_zapphish }
            ,{ "MicrosoftCloudIssueType.mdo_zapspam" , MicrosoftCloudIssueType.mdo_zapspam }
            ,{ "MicrosoftCloudIssueType.exo_organizationsharing" , MicrosoftCloudIssueType.exo_organizationsharing }
            ,{ "MicrosoftCloudIssueType.mdo_allowedsender" , MicrosoftCloudIssueType.mdo_allowedsender }
            ,{ "MicrosoftCloudIssueType.mdo_atpprotection" , MicrosoftCloudIssueType.mdo_atpprotection }
            ,{ "MicrosoftCloudIssueType.mdo_safeattachments" , MicrosoftCloudIssueType.mdo_safeattachments }
            ,{ "MicrosoftCloudIssueType.mdo_safedocuments" , MicrosoftCloudIssueType.mdo_safedocuments }
            ,{ "MicrosoftCloudIssueType.mdo_safelinksforemail" , MicrosoftCloudIssueType.mdo_safelinksforemail }
            ,{ "MicrosoftCloudIssueType.exo_individualsharing" , MicrosoftCloudIssueType.exo_individualsharing }
            ,{ "MicrosoftCloudIssueType.dlp_datalossprevention" , MicrosoftCloudIssueType.dlp_datalossprevention }
            ,{ "MicrosoftCloudIssueType.mdo_connectionfilter" , MicrosoftCloudIssueType.mdo_connectionfilter }
            ,{ "MicrosoftCloudIssueType.mip_purviewlabelconsent" , MicrosoftCloudIssueType.mip_purviewlabelconsent }
            ,{ "MicrosoftCloudIssueType.mip_sensitivitylabelspolicies" , MicrosoftCloudIssueType.mip_sensitivitylabelspolicies }
            ,{ "MicrosoftCloudIssueType.mip_autosensitivitylabelspolicies" , MicrosoftCloudIssueType.mip_autosensitivitylabelspolicies }
            ,{ "MicrosoftCloudIssueType.mdo_highconfidencespamaction" , MicrosoftCloudIssueType.mdo_highconfidencespamaction }
            ,{ "MicrosoftCloudIssueType.mdo_phisspamacation" , MicrosoftCloudIssueType.mdo_phisspamacation }
            ,{ "MicrosoftCloudIssueType.mdo_highconfidencephishaction" , MicrosoftCloudIssueType.mdo_highconfidencephishaction }
            ,{ "MicrosoftCloudIssueType.mdo_bulkspamaction" , MicrosoftCloudIssueType.mdo_bulkspamaction }
            ,{ "MicrosoftCloudIssueType.mdo_quarantineretentionperiod" , MicrosoftCloudIssueType.mdo_quarantineretentionperiod }
            ,{ "MicrosoftCloudIssueType.mdo_allowedsenderscombined" , MicrosoftCloudIssueType.mdo_allowedsenderscombined }
            ,{ "MicrosoftCloudIssueType.mdo_bulkthreshold" , MicrosoftCloudIssueType.mdo_bulkthreshold }
            ,{ "MicrosoftCloudIssueType.mdo_inlinesafetytips" , MicrosoftCloudIssueType.mdo_inlinesafetytips }
            ,{ "MicrosoftCloudIssueType.mdo_spamaction" , MicrosoftCloudIssueType.mdo_spamaction }
            ,{ "MicrosoftCloudIssueType.mdo_autoforwardingmode" , MicrosoftCloudIssueType.mdo_autoforwardingmode }
            ,{ "MicrosoftCloudIssueType.mdo_recipientexternallimitperhour" , MicrosoftCloudIssueType.mdo_recipientexternallimitperhour }
            ,{ "MicrosoftCloudIssueType.mdo_recipientinternallimitperhour" , MicrosoftCloudIssueType.mdo_recipientinternallimitperhour }
            ,{ "MicrosoftCloudIssueType.mdo_recipientlimitperday" , MicrosoftCloudIssueType.mdo_recipientlimitperday }
            ,{ "MicrosoftCloudIssueType.mdo_thresholdreachedaction" , MicrosoftCloudIssueType.mdo_thresholdreachedaction }
            ,{ "MicrosoftCloudIssueType.mdo_enablemailboxintelligence" , MicrosoftCloudIssueType.mdo_enablemailboxintelligence }
            ,{ "MicrosoftCloudIssueType.mdo_mailboxintelligenceprotection" , MicrosoftCloudIssueType.mdo_mailboxintelligenceprotection }
            ,{ "MicrosoftCloudIssueType.mdo_mailboxintelligenceprotectionaction" , MicrosoftCloudIssueType.mdo_mailboxintelligenceprotectionaction }
            ,{ "MicrosoftCloudIssueType.mdo_enabledomainstoprotect" , MicrosoftCloudIssueType.mdo_enabledomainstoprotect }
            ,{ "MicrosoftCloudIssueType.mdo_phishthresholdlevel" , MicrosoftCloudIssueType.mdo_phishthresholdlevel }
            ,{ "MicrosoftCloudIssueType.mdo_similardomainssafetytips" , MicrosoftCloudIssueType.mdo_similardomainssafetytips }
            ,{ "MicrosoftCloudIssueType.mdo_similaruserssafetytips" , MicrosoftCloudIssueType.mdo_similaruserssafetytips }
            ,{ "MicrosoftCloudIssueType.mdo_firstcontactsafetytips" , MicrosoftCloudIssueType.mdo_firstcontactsafetytips }
            ,{ "MicrosoftCloudIssueType.mdo_targeteddomainprotectionaction" , MicrosoftCloudIssueType.mdo_targeteddomainprotectionaction }
            ,{ "MicrosoftCloudIssueType.mdo_targeteduserprotectionaction" , MicrosoftCloudIssueType.mdo_targeteduserprotectionaction }
            ,{ "MicrosoftCloudIssueType.mdo_targetedusersprotection" , MicrosoftCloudIssueType.mdo_targetedusersprotection }
            ,{ "MicrosoftCloudIssueType.mdo_unusualcharacterssafetytips" , MicrosoftCloudIssueType.mdo_unusualcharacterssafetytips }
            ,{ "MicrosoftCloudIssueType.spo_idle_session_timeout" , MicrosoftCloudIssueType.spo_idle_session_timeout }
            ,{ "MicrosoftCloudIssueType.AATP_DefenderForIdentityIsNotInstalled" , MicrosoftCloudIssueType.AATP_DefenderForIdentityIsNotInstalled }
            ,{ "MicrosoftCloudIssueType.exo_mailboxaudit" , MicrosoftCloudIssueType.exo_mailboxaudit }
            ,{ "MicrosoftCloudIssueType.exo_mailtipsenabled" , MicrosoftCloudIssueType.exo_mailtipsenabled }
            ,{ "MicrosoftCloudIssueType.exo_storageproviderrestricted" , MicrosoftCloudIssueType.exo_storageproviderrestricted }
            ,{ "MicrosoftCloudIssueType.mdo_antiphishingpolicies" , MicrosoftCloudIssueType.mdo_antiphishingpolicies }
            ,{ "MicrosoftCloudIssueType.mdo_blockmailforward" , MicrosoftCloudIssueType.mdo_blockmailforward }
            ,{ "MicrosoftCloudIssueType.mdo_safeattachmentpolicy" , MicrosoftCloudIssueType.mdo_safeattachmentpolicy }
            ,{ "MicrosoftCloudIssueType.mdo_safelinksforOfficeApps" , MicrosoftCloudIssueType.mdo_safelinksforOfficeApps }
            ,{ "MicrosoftCloudIssueType.mdo_spam_notifications_only_for_admins" , MicrosoftCloudIssueType.mdo_spam_notifications_only_for_admins }
            ,{ "MicrosoftCloudIssueType.spo_legacy_auth" , MicrosoftCloudIssueType.spo_legacy_auth }
            ,{ "MicrosoftCloudIssueType.exo_outlookaddins" , MicrosoftCloudIssueType.exo_outlookaddins }
        };
        //Dictionary in the format { MicrosoftCloudIssueTypeCodeId , [ ProbabilityScoreValue , SeverityScoreValue , OpportunityScoreValue] }
        public static Dictionary<string, int[]> MicrosoftCloudIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>()
        {
            { "MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days" , new int[] { 3 , 90 , 3} } //Entra ID
           ,{ "MicrosoftCloudIssueType.EnabledGroupNotSyncing" , new int[] { 3 , 75 , 3} }
           ,{ "MicrosoftCloudIssueType.UnverifiedDomain" , new int[] { 3 , 85 , 3} }
           ,{ "MicrosoftCloudIssueType.TeamsGuestAllowedToCreateRemoveChannels" , new int[] { 1 , 25 , 1} }
           ,{ "MicrosoftCloudIssueType.AdminMFAV2" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.BlockLegacyAuthentication" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.CustomerLockBoxEnabled" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.DLPEnabled" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.IRMDocs" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.InactiveAccounts" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.IntegratedApps" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.MFARegistrationV2" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.ManyAdmins" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.OneAdmin" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.PWAgePolicyNew" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.PasswordHashSync" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.RoleOverlap" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.SelfServicePasswordReset" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.SigninRiskPolicy" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.TLSDeprecation" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.UserRiskPolicy" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_AuditPolicyMA" , new int[] { 3 , 90 , 3} } //Microsoft Defender for Identity
           ,{ "MicrosoftCloudIssueType.AATP_HoneyToken" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_Sensor" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_Vpn" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_Wdatp" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_ClearText" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_DormantAccounts" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_KerberosDelegations" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_LegacyProtocols" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_PrintSpooler" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_WeakCipher" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.McasCloudAppMonitoring" , new int[] { 3 , 90 , 3} } //Microsoft Defender for Cloud Apps
           ,{ "MicrosoftCloudIssueType.McasCloudAppNotification" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.McasCutomActivityPolicy" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.McasFirewallLogUpload" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.McasOAuthAppNotification" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.meeting_restrictanonymousjoin_v1" , new int[] { 3 , 90 , 3} } //Microsoft Teams
           ,{ "MicrosoftCloudIssueType.scid_15" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_16" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_17" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_19" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2000" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2001" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2002" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2003" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2004" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2010" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2011" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2012" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2013" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2014" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2016" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2020" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2021" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2051" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2060" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2061" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2070" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2071" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2072" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2073" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2080" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2090" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2091" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2093" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_21" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_22" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_23" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_24" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_25" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2500" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2501" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2502" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2503" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2504" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2505" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2506" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2507" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2508" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2509" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2510" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2511" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2512" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2513" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2514" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_2515" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_26" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_27" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_29" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_30" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_3010" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_3011" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_32" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_33" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_34" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_35" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_36" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_37" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_38" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_39" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_40" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_43" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_46" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_49" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_50" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_51" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_52" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_53" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_54" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_57" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_58" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_59" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_60" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_61" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_62" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_63" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_64" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_65" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_66" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_67" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_68" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_69" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_70" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_71" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_72" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_73" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_74" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_75" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_76" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_79" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_80" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_81" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_82" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_83" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_84" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_85" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_87" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_88" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_90" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_91" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_92" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_93" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_94" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_95" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_96" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.scid_97" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.meeting_anonymousstartmeeting_v1" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.meeting_autoadmitusers_v1" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.meeting_externalrequestcontrol_v1" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.meeting_pstnusersbypasslobby_v1" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.meeting_designatedpresenter_v1" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_zapmalware" , new int[] { 3 , 90 , 3} } //Exchange Online
           ,{ "MicrosoftCloudIssueType.mdo_commonattachmentsfilter" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_zapphish" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_zapspam" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.exo_organizationsharing" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_allowedsender" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_atpprotection" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_safeattachments" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_safedocuments" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_safelinksforemail" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.exo_individualsharing" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.dlp_datalossprevention" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_connectionfilter" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mip_purviewlabelconsent" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mip_sensitivitylabelspolicies" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mip_autosensitivitylabelspolicies" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_highconfidencespamaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_phisspamacation" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_highconfidencephishaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_bulkspamaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_quarantineretentionperiod" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_allowedsenderscombined" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_bulkthreshold" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_inlinesafetytips" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_spamaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_autoforwardingmode" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_recipientexternallimitperhour" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_recipientinternallimitperhour" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_recipientlimitperday" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_thresholdreachedaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_enablemailboxintelligence" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_mailboxintelligenceprotection" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_mailboxintelligenceprotectionaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_enabledomainstoprotect" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_phishthresholdlevel" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_similardomainssafetytips" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_similaruserssafetytips" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_firstcontactsafetytips" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_targeteddomainprotectionaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_targeteduserprotectionaction" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_targetedusersprotection" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_unusualcharacterssafetytips" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.spo_idle_session_timeout" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.AATP_DefenderForIdentityIsNotInstalled" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.exo_mailboxaudit" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.exo_mailtipsenabled" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.exo_storageproviderrestricted" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_antiphishingpolicies" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_blockmailforward" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_safeattachmentpolicy" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_safelinksforOfficeApps" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.mdo_spam_notifications_only_for_admins" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.spo_legacy_auth" , new int[] { 3 , 90 , 3} }
           ,{ "MicrosoftCloudIssueType.exo_outlookaddins" , new int[] { 3 , 90 , 3} }
        };

        /// <summary>
        /// Maps the ten BDR code id strings to BdrIssueType values, with the same key pattern as
        /// the other families. Some issues come in a base form and a 30-day form, such as
        /// SqlServerNotBackedUp and SqlServerNotBackedUp30Days. These are distinct keys and
        /// distinct enum values, so code must choose which one to look up; neither key falls back
        /// to the other. The scores dictionary that follows has the same ten keys in the same
        /// order.
        /// </summary>
        public static Dictionary<string, BdrIssueType> BdrIssueTypeByIssueCodeIdDictionary = new Dictionary<string, BdrIssueType>()
        {
             { "BdrIssueType.CriticalServersNotBackedUp" , BdrIssueType.CriticalServersNotBackedUp }
            ,{ "BdrIssueType.CriticalWorkstationsNotBackedUp" , BdrIssueType.CriticalWorkstationsNotBackedUp }
            ,{ "BdrIssueType.InsufficientUploadSpeed" , BdrIssueType.InsufficientUploadSpeed }
            ,{ "BdrIssueType.SqlServerNotBackedUp" , BdrIssueType.SqlServerNotBackedUp }
            ,{ "BdrIssueType.ExchangeNotBackedUp" , BdrIssueType.ExchangeNotBackedUp }
            ,{ "BdrIssueType.SqlServerNotBackedUp30Days" , BdrIssueType.SqlServerNotBackedUp30Days }
            ,{ "BdrIssueType.ExchangeNotBackedUp30Days" , BdrIssueType.ExchangeNotBackedUp30Days }
            ,{ "BdrIssueType.AgedHardware" , BdrIssueType.AgedHardware }
            ,{ "BdrIssueType.RecentBackupFailures" , BdrIssueType.RecentBackupFailures }
            ,{ "BdrIssueType.NoBackup" , BdrIssueType.NoBackup }
        };
        /// <summary>
        /// Holds the scores for the BDR issues. Slots 0 and 2 stay between 2 and 3, and slot 1 runs
        /// from 65 to 100, so no BDR row has the value 1 that low-ranked rows in other families
        /// have. CriticalServersNotBackedUp and NoBackup both score {3, 100, 3}. The base and
        /// 30-day forms differ: for example, SqlServerNotBackedUp is {3, 75, 3} while
        /// SqlServerNotBackedUp30Days is {2, 65, 2}, and ExchangeNotBackedUp is {3, 80, 3} against
        /// {2, 70, 2} for its 30-day form.
        /// </summary>
        public static Dictionary<string, int[]> BdrIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>()
        {
             { "BdrIssueType.CriticalServersNotBackedUp" , new int[] { 3 , 100 , 3} }
            ,{ "BdrIssueType.CriticalWorkstationsNotBackedUp" , new int[] { 3 , 95 , 3} }
            ,{ "BdrIssueType.InsufficientUploadSpeed" , new int[] { 3 , 80 , 3} }
            ,{ "BdrIssueType.SqlServerNotBackedUp" , new int[] { 3 , 75 , 3} }
            ,{ "BdrIssueType.ExchangeNotBackedUp" , new int[] { 3 , 80 , 3} }
            ,{ "BdrIssueType.SqlServerNotBackedUp30Days" , new int[] { 2 , 65 , 2} }
            ,{ "BdrIssueType.ExchangeNotBackedUp30Days" , new int[] { 2 , 70 , 2} }
            ,{ "BdrIssueType.AgedHardware" , new int[] { 2 , 70 , 2} }
            ,{ "BdrIssueType.RecentBackupFailures" , new int[] { 3 , 90 , 3} }
            ,{ "BdrIssueType.NoBackup" , new int[] { 3 , 100 , 3} }
        };

        /// <summary>
        /// Maps the nine dashboard category ids to the names shown for them, for example the SQL
        /// category id to "SQL". The keys are the ISSUECATEGORY_NDPRO_DASHBOARD_* members of Issue,
        /// not literal strings. The initializer calls Add for each of them, so if two of those
        /// members hold the same string, or one holds null, Add throws while Issue's static state
        /// is built. The values are fixed text, and a category id that is not among these nine has
        /// no name here.
        /// </summary>
        public static Dictionary<string, string> IssueCategoryIdsAndNameDictionary = new Dictionary<string, string>()
        {
             { ISSUECATEGORY_NDPRO_DASHBOARD_HARDWARE , "Hardware" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_MSCLOUD , "MS Cloud" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_MSEXCHANGE , "MS Exchange" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_MSTEAMS , "MS Teams" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_NETWORK , "Network" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_PASSWORDS , "Password" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_SECURITY , "Security" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_SOFTWARE , "Software" }
            ,{ ISSUECATEGORY_NDPRO_DASHBOARD_SQL , "SQL" }
        };

        /// <summary>
        /// Starts as false and is kept apart from DEMO_MODE: setting one has no effect on the
        /// other. Like the other flags, it is a public static bool and not a const, so it can be
        /// switched while the program runs. The new value reaches every later reader at once, with
        /// no locking.
        /// </summary>
        public static bool DEBUG = false;
        
        //These objects are used by CRM snapshot reports. Need to be able to use the same objects for issues between one MSP and another, so they are hard coded instead of just using Issue_List from the config file.
        public static List<HipaaIssueType> hipaaBrivolorSnapshotReportIssueBlacklist = new
            List<HipaaIssueType> { 
                HipaaIssueType.NoExternalFirewall,
                HipaaIssueType.GenericLoginEphiShare,
                HipaaIssueType.GenericLogins,
                HipaaIssueType.FirewallIps,   
                HipaaIssueType.FirewallMalwareFiltering,  
                HipaaIssueType.FirewallMalwareFilteringSubscription,
                HipaaIssueType.CloudServiceBA,
                HipaaIssueType.DataCenterBA,
                HipaaIssueType.SyncFolderBA,
                HipaaIssueType.eFaxSendBA,
                HipaaIssueType.eFaxReceiveBA,
                HipaaIssueType.FreeHostedEmail,
                HipaaIssueType.PotentialEphiLogin,
                HipaaIssueType.PotentialEphiShare,
                HipaaIssueType.TerminatedEmployeeAccount,
                HipaaIssueType.TerminatedVendorAccount,
                HipaaIssueType.TerminatedLoginAttempt,
                HipaaIssueType.UnrestrictedNetworkShareWithEphi,
                HipaaIssueType.DecommissionedComputers
            };

        /// <summary>
        /// Lists 13 Level 1 issue kinds, and being in the list is the only information it carries.
        /// A List, unlike the dictionaries above, accepts a repeated entry without error, and
        /// Contains checks entries one by one in order. The member names end in issue names found
        /// in the network and security tables. Examples are PasswordExpiration, the antivirus and
        /// antispyware checks, the OU and DC checks, CompleteLackOfWebFiltering and
        /// CompromisedPasswords. No name ending appears in more than one of the three level lists.
        /// </summary>
        public static List<CMMCLevel1IssueType> cmmcLevel1SnapshotReportWhitelist = new
            List<CMMCLevel1IssueType> {
                CMMCLevel1IssueType.CMMCLevel1IssueTypePasswordExpiration,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotInstalled,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotEnabled,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotUpToDate,
                 CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotInstalled,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotEnabled,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotUpToDate,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeTooFewOU,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeTooFewDC,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeNotPopulatedOU,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeOfflineDC,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeCompleteLackOfWebFiltering,
                CMMCLevel1IssueType.CMMCLevel1IssueTypeCompromisedPasswords
            };
        /// <summary>
        /// Lists 22 Level 2 issue kinds. Their name endings match the network entries
        /// UnsupportedOs, TooManyDomainAdmins, InsecureListeningPorts, DHCPErrors, DiskSpace,
        /// OSExtendedSupport, both patch counts and UnsupportedOffice. They also match the security
        /// entries for password policy, screen lockout, account lockout and the four vulnerability
        /// levels. This is a separate list of a separate enum type, so changing a Level 1 or Level
        /// 3 list does not change this one. Any issue that should appear at this level needs its
        /// own entry here.
        /// </summary>
        public static List<CMMCLevel2IssueType> cmmcLevel2SnapshotReportWhitelist = new
            List<CMMCLevel2IssueType> {
                CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOs,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeTooManyDomainAdmins,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeInsecureListeningPorts,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeDHCPErrors,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeDiskSpace,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeOSExtendedSupport,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeFewSecurityPatches,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeLotsSecurityPatches,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOffice,
                CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordComplexityNotEnabled,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTurnedOff,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTooLong,
                CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistoryNotEnforced,
                CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistorySixPasswords,
                CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordLength,
                CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordAge,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeAccountLockoutDisabled,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeInconsistentPasswordPolicy,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulCritical,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulMedium,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulCritical,
                CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulMedium
            };

        /// <summary>
        /// Lists the two Level 3 issue kinds, which end in the security names InsecureWifi and
        /// LeakedProtocols. In the security scores dictionary, both of those issues have 1 in slots
        /// 0 and 2: InsecureWifi is {1, 50, 1} and LeakedProtocols is {1, 35, 1}. Like the other
        /// level lists, this one is public, static and writable, so code can add to or clear it at
        /// run time, and every later reader in the process sees the change.
        /// </summary>
        public static List<CMMCLevel3IssueType> cmmcLevel3SnapshotReportWhitelist = new
            List<CMMCLevel3IssueType> {
                CMMCLevel3IssueType.CMMCLevel3IssueTypeInsecureWifi,
                CMMCLevel3IssueType.CMMCLevel3IssueTypeLeakedProtocols
            };
    }
}
