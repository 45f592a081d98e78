/*
 * Works out which issue code ids a report should ignore by merging the global and site override
 * lists, and maps network and security issue types back to their code ids. GetIgnoredIssueCodeIds
 * splits each override list into keep and ignore ids through
 * GetIssueOverrideKeepIgnoreIssueCodeIds. A site keep cancels a global ignore, and site ignores
 * are then added without duplicates. IssueCodeIdIsIgnored rebuilds that merged list on every call.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Returns an empty list when the collection is null; if a step throws, ids added before
        /// the exception are still returned.
        /// </summary>
        public static List<string> GetIgnoredIssueCodeIds(ReportParameterCollection reportParameterCollection)
        {
            List<string> returnListIssueCodeIds = new List<string>();

            if (reportParameterCollection != null)
            {
                try
                {
                    // First see who has something explicit about the IssueCodeId state...
                    List<string> globalIssueOverrideList = new List<string>();
                    List<string> siteIssueOverrideList = new List<string>();
                    // Null override lists stay as empty lists, so both splits below always receive
                    // a list.
                    if (reportParameterCollection.GlobalIssueOverrideList != null)
                    {
                        globalIssueOverrideList = reportParameterCollection.GlobalIssueOverrideList;
                    }
                    if (reportParameterCollection.SiteIssueOverrideList != null)
                    {
                        siteIssueOverrideList = reportParameterCollection.SiteIssueOverrideList;
                    }

                    // Convert the encoded lists into discrete actions 'keep-list' and ignore-list'
                    List<string> globalKeepIssueCodeIds = new List<string>();
                    List<string> globalIgnoreIssueCodeIds = new List<string>();
                    GetIssueOverrideKeepIgnoreIssueCodeIds(ref globalKeepIssueCodeIds, ref globalIgnoreIssueCodeIds, globalIssueOverrideList);

                    // Convert the encoded lists into discrete actions 'keep-list' and ignore-list'
                    List<string> siteKeepIssueCodeIds = new List<string>();
                    List<string> siteIgnoreIssueCodeIds = new List<string>();
                    GetIssueOverrideKeepIgnoreIssueCodeIds(ref siteKeepIssueCodeIds, ref siteIgnoreIssueCodeIds, siteIssueOverrideList);

                    // First seed including the global ignored itmes
                    foreach (string globalIgnoreIssueCodeId in globalIgnoreIssueCodeIds)
                    {
                        // Some local items may have been told to 'keep'
                        if (!siteKeepIssueCodeIds.Contains(globalIgnoreIssueCodeId))
                        {
                            // Example: global ignores {A,B}, site keeps {B}, site ignores {C}
                            // gives {A,C}, since a site keep only cancels global ignores.
                            returnListIssueCodeIds.Add(globalIgnoreIssueCodeId);
                        }
                    }

                    // Now include the site ignored items
                    foreach (string siteIgnoreIssueCodeId in siteIgnoreIssueCodeIds)
                    {
                        // Site ignores are added even when the site also keeps the id; this check
                        // only stops an id already taken from the global list being added twice.
                        if (!returnListIssueCodeIds.Contains(siteIgnoreIssueCodeId))
                        {
                            returnListIssueCodeIds.Add(siteIgnoreIssueCodeId);
                        }
                    }
                }
                catch (Exception)
                {
                    // Eat any exceptions
                }
            }

            return returnListIssueCodeIds;
        }

        public static bool IssueCodeIdIsIgnored(ReportParameterCollection reportParameterCollection, string issueCodeId)
        {
            // The whole list is re-parsed on each call, so checking many ids repeats that work
            // each time.
            List<string> ignoredIssueCodeidList = GetIgnoredIssueCodeIds(reportParameterCollection);

            if (ignoredIssueCodeidList.Contains(issueCodeId))
            {
                return true;
            }

            return false;
        }

        public static string GetNetworkIssueCodeId(NetworkIssueType issuetype)
        {
            // Linear scan that returns the first key whose value matches; if several codes map to
            // one type, dictionary enumeration order decides which is returned.
            foreach (KeyValuePair<string, NetworkIssueType> issuepair in NetworkIssueTypeByIssueCodeIdDictionary)
            {
                if (issuepair.Value.Equals(issuetype))
                {
                    return issuepair.Key;
                }
            }

            // An empty string means no code id maps to this type.
            return "";
        }

        public static string GetSecurityIssueCodeId(SecurityIssueType issuetype)
        {
            // Same lookup over the security dictionary, also returning an empty string when
            // nothing matches.
            foreach (KeyValuePair<string, SecurityIssueType> issuepair in SecurityIssueTypeByIssueCodeIdDictionary)
            {
                if (issuepair.Value.Equals(issuetype))
                {
                    return issuepair.Key;
                }
            }

            return "";
        }
    }
}
