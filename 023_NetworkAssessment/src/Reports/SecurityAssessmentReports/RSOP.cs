/*
 * Groups per-user, per-computer policy snapshots and answers report questions about them. Each
 * snapshot is an RSOP entry holding a user name, a computer name and a name-to-value dictionary.
 * The questions are which users or computers hold exactly a given policy set, which distinct sets
 * exist and how often, and which names appear. Every comparison goes through PoliciesMatchPercent,
 * and a score of 100 means both dictionaries hold the same keys with equal values. GetTopPolicies
 * builds a dictionary keyed by representative policy dictionaries and ordered by how many
 * snapshots share each set; GetTopPoliciesPlace, GetUniqueVariantPolicies and
 * GetUniquePolicySetsTotal read it, the first two by position. RVT is a registry value type table
 * filled once by its static constructor, using RVStartEnd prefix/suffix matchers for its pattern
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

using NetworkAssessment.IL8N;
namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// One snapshot: the user and computer it was taken for and the policy settings that resulted.
    /// The static helpers below work over whole lists of these.
    /// </summary>
    public class RSOP
    {
        /// <summary>
        /// Resource category passed to IL8NHelper when looking up localized report text, such as
        /// the separator in the user-on-computer label.
        /// </summary>
        const string category = "RSOP Settings Report";
        public string UserName = "";
        public string ComputerName = "";
        /// <summary>
        /// The constructor replaces this case-insensitive dictionary with the caller's own
        /// dictionary, stored by reference. ContainsKey therefore follows whatever comparer the
        /// caller built, and later changes the caller makes to that dictionary show up here.
        /// </summary>
        Dictionary<string, string> Policies = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        
        public RSOP(string user, string computer, Dictionary<string,string> policies)
        {
            UserName = user;
            ComputerName = computer;
            Policies = policies;
        }

        /// <summary>
        /// Returns the computers where the given user's snapshot holds exactly the given policy
        /// set, each name once and sorted. User names are compared with case-sensitive equality, so
        /// "Alice" and "alice" count as different users.
        /// </summary>
        public static List<string> GetComputersMatchingUserPolicySorted(string user, Dictionary<string, string> policy, List<RSOP> rsoplist)
        {
            List<string> computerlist = new List<string>();

            foreach (RSOP rsop in rsoplist)
            {
                if (rsop.UserName.Equals(user))
                {
                    decimal percentmatch = PoliciesMatchPercent(rsop.Policies, policy);

                    // Only a full match counts. The matched keys can never outnumber the union of
                    // keys, so 100 is the highest score PoliciesMatchPercent can return.
                    if (percentmatch >= 100)
                    {
                        if (!computerlist.Contains(rsop.ComputerName))
                            computerlist.Add(rsop.ComputerName);
                    }
                }
            }
            
            // Sort with no comparer orders the strings by the current culture, not ordinally.
            computerlist.Sort();
            return computerlist;
        }

        /// <summary>
        /// Like the method above but across every computer: each user with at least one snapshot
        /// that exactly matches the policy set is listed once.
        /// </summary>
        public static List<string> GetUsersMatchingPolicySorted(Dictionary<string, string> policy, List<RSOP> rsoplist)
        {
            List<string> userlist = new List<string>();

            foreach (RSOP rsop in rsoplist)
            {
                decimal percentmatch = PoliciesMatchPercent(rsop.Policies, policy);

                if (percentmatch >= 100)
                {
                    if (!userlist.Contains(rsop.UserName))
                        userlist.Add(rsop.UserName);
                }
            }

            userlist.Sort();
            return userlist;
        }

        /// <summary>
        /// Labels each matching snapshot as user on computer, so one user appears once per matching
        /// computer. Duplicates are removed by comparing the finished label text.
        /// </summary>
        public static List<string> GetUsersComputersMatchingPolicySorted(Dictionary<string, string> policy, List<RSOP> rsoplist)
        {
            List<string> userlist = new List<string>();

            foreach (RSOP rsop in rsoplist)
            {
                decimal percentmatch = PoliciesMatchPercent(rsop.Policies, policy);

                if (percentmatch >= 100)
                {
                    // The separator comes from IL8NHelper under this report's category and key
                    // S16, with " on " passed in as well. For example, "alice" and "PC1" give
                    // "alice on PC1" when that text is what comes back.
                    string thisUser = rsop.UserName + IL8NHelper._getstring(category, "S16", " on ") + rsop.ComputerName;

                    if (!userlist.Contains(thisUser))
                        userlist.Add(thisUser);
                }
            }

            userlist.Sort();
            return userlist;
        }


        /// <summary>
        /// Scores how far two policy dictionaries agree, as a percentage of the union of their
        /// keys. A key counts as matched only when it is present in both with equal, case-sensitive
        /// values; any other key lowers the score. Example: {A=1, B=2} against {A=1, C=3} has union
        /// A, B, C and one match, so the score is 100 × 1/3 = 33.33…. Only identical key sets with
        /// identical values reach 100.
        /// </summary>
        public static decimal PoliciesMatchPercent(Dictionary<string, string> dict, Dictionary<string, string> otherDict)
        {
            // Two empty sets count as identical and one empty set as sharing nothing. Returning
            // early here also guarantees the key union below has at least one entry, so totalcount
            // is never zero.
            if (dict.Count == 0 && otherDict.Count == 0)
            {
                return 100.0M;
            }
            else if (dict.Count == 0 || otherDict.Count == 0)
            {
                return 0.0M;
            }

            int matched = 0;
            int unmatched = 0;
            List<string> uniqueKeys = GetUniqueKeysSorted(dict, otherDict);

            decimal totalcount = (decimal)uniqueKeys.Count;

            foreach (string key in uniqueKeys)
            {
                if (dict.ContainsKey(key) && otherDict.ContainsKey(key))
                {
                    if (dict[key] == otherDict[key])
                    {
                        ++matched;
                    }
                    else
                    {
                        ++unmatched;
                    }
                }
                else
                {
                    ++unmatched;
                }
            }

            // Decimal division keeps the fraction: 2 of 3 gives 66.666… rather than a truncated
            // integer.
            decimal percentMatch = 100.0M * ((decimal)matched / totalcount);

            return percentMatch;
        }

        /// <summary>
        /// Collects every policy name used by any snapshot. A name already present under a
        /// different case is skipped, so the spelling kept is the first one seen in list order.
        /// </summary>
        public static List<string> GetUniquePolicyNamesSorted(List<RSOP> rsoplist)
        {
            List<string> result = new List<string>();

            foreach (RSOP identity in rsoplist)
            {
                foreach (KeyValuePair<string, string> kvp in identity.Policies)
                {
                    if (result.Contains(kvp.Key, StringComparer.OrdinalIgnoreCase))
                        continue;

                    result.Add(kvp.Key);
                }
            }

            result.Sort();
            return result;
        }

        /// <summary>
        /// Distinct user names across all snapshots, compared case-sensitively, then sorted.
        /// </summary>
        public static List<string> GetUniqueUserNamesSorted(List<RSOP> rsoplist)
        {
            List<string> result = new List<string>();

            foreach (RSOP identity in rsoplist)
            {
                if (result.Contains(identity.UserName))
                    continue;

                result.Add(identity.UserName);
            }
            
            result.Sort();
            return result;
        }

        /// <summary>
        /// Sums the per-set snapshot counts of a GetTopPolicies-style dictionary. An empty
        /// dictionary gives 0.
        /// </summary>
        public static int GetUniquePolicySetsTotal(Dictionary<Dictionary<string, string>, int> theTopPolicies)
        {
            int result = 0;
            foreach (int count in theTopPolicies.Values)
            {
                result += count;
            }
            return result;
        }

        /// <summary>
        /// Returns the policy sets that come after the first theTopPoliciesCount entries, in the
        /// dictionary's enumeration order. Example: five sets with theTopPoliciesCount 3 give the
        /// sets at zero-based positions 3 and 4. Three or fewer sets give an empty list.
        /// </summary>
        public static List<Dictionary<string, string>> GetUniqueVariantPolicies(Dictionary<Dictionary<string, string>, int> theTopPolicies, int theTopPoliciesCount)
        {
            List<Dictionary<string,string>> result = new List<Dictionary<string,string>>();

            if (theTopPolicies.Count <= theTopPoliciesCount)
                return result;

            for (int idx = theTopPoliciesCount; idx < theTopPolicies.Count; ++idx)
            {
                // Contains compares dictionaries by reference, because Dictionary does not
                // override Equals, so this skips only the same instance seen twice.
                if (result.Contains(theTopPolicies.Keys.ElementAt(idx)))
                    continue;

                result.Add(theTopPolicies.Keys.ElementAt(idx));
            }

            return result;
        }

        /// <summary>
        /// Returns the 1-based rank of dict in a GetTopPolicies result, or -1. ContainsKey on a
        /// dictionary keyed by dictionaries uses reference equality, so dict must be one of the key
        /// instances itself; a different dictionary with the same contents yields -1.
        /// </summary>
        public static int GetTopPoliciesPlace(Dictionary<string, string> dict, Dictionary<Dictionary<string, string>, int> theTopPolicies)
        {
            int result = -1;

            if (theTopPolicies.ContainsKey(dict))
            {
                int place = 1;
                // Counts keys in enumeration order and returns the position of the first one whose
                // contents fully match. Example: 2 when dict equals the second key. Because dict
                // is itself a key, the scan always finds a match.
                foreach (Dictionary<string, string> key in theTopPolicies.Keys)
                {
                    decimal percentmatch = PoliciesMatchPercent(dict, key);

                    if (percentmatch >= 100)
                    {
                        return place;
                    }

                    place++;
                }
            }

            return result;
        }

        /// <summary>
        /// Groups snapshots by identical policy content and counts each group. Pass one keeps the
        /// first snapshot's dictionary instance for each distinct content. Pass two counts the
        /// snapshots that fully match each kept dictionary, so every count is at least 1. Pass
        /// three rebuilds the result ordered by count, highest first. For n snapshots and u
        /// distinct sets this makes about n × u calls to PoliciesMatchPercent.
        /// </summary>
        public static Dictionary<Dictionary<string, string>, int> GetTopPolicies(List<RSOP> rsoplist)
        {
            List<Dictionary<string, string>> uniquePolicies = new List<Dictionary<string, string>>();

            //Get unique list of universal policies
            for (int i = 0; i < rsoplist.Count; ++i)
            {
                // The loop keeps scanning after a match; the flag only records whether any kept
                // set matched.
                bool ContainsPolicies = false;
                foreach (Dictionary<string, string> key in uniquePolicies)
                {
                    decimal percentmatch = PoliciesMatchPercent(rsoplist[i].Policies, key);

                    if (percentmatch >= 100)
                    {
                        ContainsPolicies = true;
                    }
                }

                if (!ContainsPolicies)
                {
                    // The snapshot's own dictionary instance becomes the representative key and
                    // stays shared with that RSOP.
                    uniquePolicies.Add(rsoplist[i].Policies);
                }
            }

            // Keyed by dictionary reference, not content. The kept instances are distinct objects,
            // because a second snapshot sharing an instance would have matched fully and not been
            // kept.
            Dictionary<Dictionary<string, string>, int> Collection = new Dictionary<Dictionary<string, string>, int>();
            //Count # of people that use that list and place into Collection
            foreach (Dictionary<string, string> uniquePolicy in uniquePolicies)
            {
                for (int i = 0; i < rsoplist.Count; ++i)
                {

                    decimal percentmatch = PoliciesMatchPercent(rsoplist[i].Policies, uniquePolicy);

                    if (percentmatch >= 100)
                    {
                        if (Collection.ContainsKey(uniquePolicy))
                        {
                            ++Collection[uniquePolicy];
                        }
                        else
                        {
                            Collection.Add(uniquePolicy, 1);
                        }
                    }
                }
            }

            //Sort Collection
            Collection = Collection.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
            // OrderByDescending is stable, so sets with equal counts keep their first-seen order.
            // ToDictionary inserts them in that order, which is the order the positional readers
            // above walk.
            return Collection;
        }

        /// <summary>
        /// Union of both key sets, sorted. Duplicates are removed with List.Contains and the
        /// default case-sensitive string equality, so "Foo" and "foo" stay as two entries even when
        /// the dictionaries themselves ignore case.
        /// </summary>
        public static List<string> GetUniqueKeysSorted(Dictionary<string, string> dicta, Dictionary<string, string> dictb)
        {
            List<string> result = new List<string>();

            foreach (KeyValuePair<string, string> kvpa in dicta)
            {
                if(!result.Contains(kvpa.Key))
                    result.Add(kvpa.Key);
            }

            foreach (KeyValuePair<string, string> kvpb in dictb)
            {
                if (!result.Contains(kvpb.Key))
                    result.Add(kvpb.Key);
            }

            result.Sort();
            return result;
        }
    }

    /// <summary>
    /// Flat record of named string fields, each starting as an empty string rather than null.
    /// </summary>
    public class NVP
    {
        public string PolicyName = "";
        public string Setting = "";
        public string GroupName = "";
        public string Members = "";

        //for Folder Redirection
        public string FolderId = "";
        public string Value = "";
        public string State = "";

        public string PrimaryComputerEvaluation = "";
        public string InstallationType = "";
        public string GrantType = "";
        public string MoveType = "";
        public string PolicyRemoval = "";

        //for Folder Redirection
        public string RedirectingGroup = "";
        public string RedirectedPath = "";
        public string ConfigurationControl = "";
    }

    /// <summary>
    /// Pattern for registry paths that share a fixed prefix and suffix around a variable middle
    /// segment, such as a per-GUID power setting.
    /// </summary>
    public class RVStartEnd
    {
        public string startsWith = "";
        public string endsWith = "";

        public RVStartEnd(string thestartsWith, string theendsWith)
        {
            this.startsWith = thestartsWith;
            this.endsWith = theendsWith;
        }

        /// <summary>
        /// Tests case-insensitively by lowering both sides with the current culture. Example:
        /// prefix Software\Policies\Microsoft\Power\PowerSettings\ with suffix \ACSettingIndex
        /// matches SOFTWARE\POLICIES\MICROSOFT\POWER\POWERSETTINGS\abc\ACSETTINGINDEX. A null path
        /// throws.
        /// </summary>
        public bool Matches(string thePath)
        {
            if (thePath.ToLower().StartsWith(startsWith.ToLower()) && thePath.ToLower().EndsWith(endsWith.ToLower()))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Registry value type names, plus two tables mapping policy registry paths to those names: one
    /// of exact paths and one of prefix/suffix patterns.
    /// </summary>
    public static class RVT
    {
        // Helps converting between FriendlyNames and actual RegistryValueType as well as Reg file types.

        public static SortedDictionary<string,string> knownRegistryPathsAndTypes = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keys are RVStartEnd instances compared by reference, because that class does not
        /// override Equals or GetHashCode. Finding a path's type therefore means enumerating the
        /// entries and calling Matches on each.
        /// </summary>
        public static Dictionary<RVStartEnd,string> knownStartEndRegistryPathsAndTypes = new Dictionary<RVStartEnd,string>();
        
        public const string None = "None";
        public const string Unknown = "Unknown";
        public const string String = "String";

        public const string ExpandString = "ExpandString";
        public const string Binary = "Binary";
        public const string DWord = "DWord";
        public const string MultiString = "MultiString";
        public const string QWord = "QWord";

        


        /// <summary>
        /// Turns a type name into the text of the constant that holds it; for example, "DWord"
        /// gives "RVT.DWord". Comparison is case-sensitive, so "dword" or any unknown name gives an
        /// empty string. The constants are distinct, so at most one branch sets the result.
        /// </summary>
        public static string GetRVTVariableName(string s)
        {
            string result = "";

            if (s.Equals(RVT.None)) { result = "RVT.None"; }
            if (s.Equals(RVT.Unknown)) { result = "RVT.Unknown"; }
            if (s.Equals(RVT.String)) { result = "RVT.String"; }
            if (s.Equals(RVT.ExpandString)) { result = "RVT.ExpandString"; }
            if (s.Equals(RVT.Binary)) { result = "RVT.Binary"; }
            if (s.Equals(RVT.DWord)) { result = "RVT.DWord"; }
            if (s.Equals(RVT.MultiString)) { result = "RVT.MultiString"; }
            if (s.Equals(RVT.QWord)) { result = "RVT.QWord"; }
            return result;
        }


        /// <summary>
        /// Runs once before RVT is first used. The field initializers have already created both
        /// tables, so the body only fills them.
        /// </summary>
        static RVT()
        {

            // Indexer assignment overwrites a repeated key instead of throwing. Because this table
            // ignores case, the two PolicyVersion paths below that differ only in case end up as a
            // single entry.
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\Power\PowerSettings\ActivePowerScheme"] = String;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\Windows NT\Terminal Services\fDenyTSConnections"] = DWord;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\Windows\Control Panel\Desktop\ScreenSaveActive"] = String;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\Windows\Control Panel\Desktop\ScreenSaverIsSecure"] = String;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\Windows\Control Panel\Desktop\ScreenSaveTimeOut"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\WinRM\Service\AllowAutoConfig"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\WinRM\Service\IPv4Filter"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\WinRM\Service\IPv6Filter"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\EnableFirewall"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowInboundEchoRequest"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowInboundMaskRequest"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowInboundRouterRequest"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowInboundTimestampRequest"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowOutboundDestinationUnreachable"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowOutboundPacketTooBig"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowOutboundParameterProblem"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowOutboundSourceQuench"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowOutboundTimeExceeded"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\IcmpSettings\AllowRedirect"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\RemoteAdminSettings\Enabled"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\RemoteAdminSettings\RemoteAddresses"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\Services\FileAndPrint\Enabled"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\Services\FileAndPrint\RemoteAddresses"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\Services\RemoteDesktop\Enabled"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\Services\RemoteDesktop\RemoteAddresses"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\{9A4897C3-82EA-46E6-B6A5-FB7161E0AF39}"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\FPS-NB_Name-In-UDP"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\FPS-NB_Session-In-TCP"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\FPS-SMB-In-TCP"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\WINRM-HTTP-In-TCP"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\WMI-ASYNC-In-TCP-NoScope"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\WMI-RPCSS-In-TCP-NoScope"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\WMI-WINMGMT-In-TCP-NoScope"] = String;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\WindowsFirewall\PolicyVersion"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\PolicyVersion"] = DWord;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\SQMClient\Windows\CEIPEnable"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows NT\Terminal Services\Shadow"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\CredentialsDelegation\AllowDefaultCredentials"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\CredentialsDelegation\AllowDefaultCredentials\HyperVMig"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\CredentialsDelegation\AllowDefCredentialsWhenNTLMOnly"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\CredentialsDelegation\AllowDefCredentialsWhenNTLMOnly\HyperVMig"] = String;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\CredentialsDelegation\ConcatenateDefaults_AllowDefault"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\Windows\CredentialsDelegation\ConcatenateDefaults_AllowDefNTLMOnly"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\DefaultInboundAction"] = DWord;
            knownRegistryPathsAndTypes[@"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile\DefaultOutboundAction"] = DWord;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\Windows\WindowsUpdate\AU\NoAutoUpdate"] = DWord;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\WindowsFirewall\StandardProfile\GloballyOpenPorts\Enabled"] = DWord;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\WindowsFirewall\StandardProfile\RemoteAdminSettings\Enabled"] = DWord;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\WindowsFirewall\StandardProfile\RemoteAdminSettings\RemoteAddresses"] = String;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\WindowsFirewall\StandardProfile\Services\FileAndPrint\Enabled"] = DWord;
            knownRegistryPathsAndTypes[@"Software\Policies\Microsoft\WindowsFirewall\StandardProfile\Services\FileAndPrint\RemoteAddresses"] = String;

            // Pattern entries for paths with a variable segment. The FirewallRules brace pattern
            // also covers GUID-named rules such as the exact entry listed above; both map to
            // String.
            knownStartEndRegistryPathsAndTypes[new RVStartEnd(@"Software\Policies\Microsoft\Power\PowerSettings\", @"\ACSettingIndex")] = DWord;
            knownStartEndRegistryPathsAndTypes[new RVStartEnd(@"Software\Policies\Microsoft\Power\PowerSettings\", @"\DCSettingIndex")] = DWord;
            knownStartEndRegistryPathsAndTypes[new RVStartEnd(@"SOFTWARE\Policies\Microsoft\Windows NT\CurrentVersion\NetworkList\Signatures\", @"\Category")] = DWord;
            knownStartEndRegistryPathsAndTypes[new RVStartEnd(@"SOFTWARE\Policies\Microsoft\WindowsFirewall\FirewallRules\{", @"}")] = String;
            knownStartEndRegistryPathsAndTypes[new RVStartEnd(@"Software\Policies\Microsoft\WindowsFirewall\StandardProfile\GloballyOpenPorts\List\", @":enabled:rpcss")] = String;
        }
    }
}
