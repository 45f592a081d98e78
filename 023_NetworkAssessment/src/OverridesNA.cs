/*
 * Moves issue risk-score overrides between three forms: stored text entries, editable grid rows
 * with display strings, and the probability/score/severity values on an IssueDetail.
 * GetRiskScoreOverrideDictFromStringList turns stored entries of the form
 * key=probability?score?severity into a dictionary of int triples. OverrideIssueDetailScoring uses
 * that dictionary to rewrite an IssueDetail, and SetScores uses it to fill a grid row.
 * GetDefaultRiskScoreValues and UnalteredRiskScoreIssueFound look up the default triples held in
 * the Issue tables. Every triple is ordered probability, score, severity, where probability and
 * severity are on a 1 to 3 scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NetworkAssessment.Util;

namespace NetworkAssessment
{
    public class OverridesNA
    {

        /// <summary>
        /// Display labels for the 1 to 3 scale: 3 is High, 2 is Medium and 1 is Low.
        /// GetHighMediumLowStringFromProbabilitySeverityInt and
        /// GetIntFromProbabilitySeverityHighMediumLowString convert in each direction using these
        /// exact strings.
        /// </summary>
        public const string HIGH_STRING = "High";
        public const string MEDIUM_STRING = "Medium";
        public const string LOW_STRING = "Low";
        public const string RESET_STRING = "Reset";

        /// <summary>
        /// Values written onto an IssueDetail for scale values 3, 2 and 1 by
        /// GetConvertedProbabilitySeverityValueFrom123.
        /// </summary>
        public const int CONVERSION_HIGH_VALUE = 100;
        public const int CONVERSION_MEDIUM_VALUE = 65;
        public const int CONVERSION_LOW_VALUE = 30;

        /// <summary>
        /// Default risk values for one issue, held as display text. Every field stays "" when
        /// GetDefaultRiskScoreValues finds the id in none of its tables.
        /// </summary>
        public class DefaultRiskScoreSet
        {
            public string IssueCodeId = "";
            public string ProbabilityString = "";
            public string ScoreString = "";
            public string SeverityString = "";
            /// <summary>
            /// The two Int strings hold the raw 1 to 3 value as text, such as "2", while
            /// SeverityString and ProbabilityString hold its label, such as "Medium".
            /// </summary>
            public string SeverityIntString = "";
            public string ProbabilityIntString = "";
        }

        /// <summary>
        /// One row of the override grid. The constructor sets only the row's identity and enabled
        /// state, and SetScores fills the score strings later.
        /// </summary>
        public class IssueOverrideGridRow
        {
            public bool Enabled = true;
            public string Module = "";
            public string Issue = "";
            public string IssueCodeId = "";
            public string EnabledSetting = "";
            public string ProbabilityString = "";
            public string SeverityString = "";
            public string ScoreString = "";
            public string ResetString = "";
            public string SeverityIntString = "";
            public string ProbabilityIntString = "";


            /// <summary>
            /// The probability, severity, score and int strings keep their "" defaults until
            /// SetScores runs for this row.
            /// </summary>
            public IssueOverrideGridRow(bool enabled, string module, string issue, string issueCodeId, string enabledSetting)
            {
                this.Enabled = enabled;
                this.Module = module;
                this.Issue = issue;
                this.IssueCodeId = issueCodeId;
                this.EnabledSetting = enabledSetting;
            }
        }

        /// <summary>
        /// Entry that marks an empty override list. The parser skips it; without that check it
        /// would parse into the key SiteRiskScoreOverrideListEmpty with the triple {1, 100, 1}.
        /// </summary>
        public const string SITE_RISK_SCORE_OVERRIDE_LIST_EMPTY = "SiteRiskScoreOverrideListEmpty=1?100?1";

        /// <summary>
        /// Turns a 1 to 3 scale value into the number stored on an IssueDetail. For example, 2
        /// gives 65.
        /// </summary>
        public static int GetConvertedProbabilitySeverityValueFrom123(int value123)
        {
            if (value123 == 3)
            {
                return CONVERSION_HIGH_VALUE;
            }
            else if (value123 == 2)
            {
                return CONVERSION_MEDIUM_VALUE;
            }
            else if (value123 == 1)
            {
                return CONVERSION_LOW_VALUE;
            }

            // Any value outside 1 to 3, including 0 and negatives, falls through to the high value
            // of 100.
            return CONVERSION_HIGH_VALUE;
        }


        #region GetDefaultRiskScoreValues

        /// <summary>
        /// Replaces an issue's probability, score and severity with its override, if one exists.
        /// When the parameter collection or its list is null, the list is empty, the id is empty,
        /// or no override matches, the method returns without changing issueDetail.
        /// </summary>
        public static void OverrideIssueDetailScoring(Issue.ReportParameterCollection reportParameterCollection, IssueDetail issueDetail)
        {
            if (reportParameterCollection != null)
            {
                if (reportParameterCollection.RiskScoreOverrideList != null)
                {
                    if (reportParameterCollection.RiskScoreOverrideList.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(issueDetail.IssueCodeId))
                        {
                            // The override list is parsed again on every call, so entries that
                            // cannot be parsed are dropped here each time.
                            Dictionary<string, int[]> dict = GetRiskScoreOverrideDictFromStringList(reportParameterCollection.RiskScoreOverrideList);

                            if (dict.ContainsKey(issueDetail.IssueCodeId))
                            {
                                int[] probScoreSevInts = dict[issueDetail.IssueCodeId];

                                if (probScoreSevInts != null)
                                {
                                    // Three values are needed because indexes 0 to 2 are read
                                    // below. The parser always stores exactly three, so this check
                                    // only matters for dictionaries built some other way.
                                    if (probScoreSevInts.Length > 2)
                                    {
                                        // Overrides for this one id are ignored, so the issue
                                        // keeps the values it already had.
                                        if (issueDetail.IssueCodeId.Equals("SecurityIssueType.CompromisedPasswords"))
                                        {
                                            //we can get here by running all from gear, all of which get area Security analysis results with the password issues
                                            //but security esitmate is not run for the combined all from blue dot which sees the cloud issues
                                        }
                                        else
                                        {

                                            // Example: the entry "X=2?40?3" gives probability 65
                                            // and severity 100. The score 40 is copied unchanged
                                            // because only probability and severity go through the
                                            // 1 to 3 conversion.
                                            int probability123 = probScoreSevInts[0];
                                            int score = probScoreSevInts[1];
                                            int severity123 = probScoreSevInts[2];

                                            int probability = GetConvertedProbabilitySeverityValueFrom123(probability123);
                                            int severity = GetConvertedProbabilitySeverityValueFrom123(severity123);

                                            issueDetail.Probability = probability;
                                            issueDetail.Score = score;
                                            issueDetail.Severity = severity;

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds an issue's default triple and returns it as display strings. The network,
        /// security, Exchange, SQL, Microsoft cloud and Bdr tables are tried in that order, and
        /// each later table is searched only while no match has been found.
        /// </summary>
        public static OverridesNA.DefaultRiskScoreSet GetDefaultRiskScoreValues(string rIssueCodeId)
        {
            OverridesNA.DefaultRiskScoreSet rSet = new OverridesNA.DefaultRiskScoreSet();

            var found = false;

            var dict = Issue.NetworkIssueCodeIdsAndProbabilityScoreSeverityDictionary;

            foreach (var v in dict)
            {
                if (v.Key.Equals(rIssueCodeId))
                {
                    rSet.IssueCodeId = rIssueCodeId;
                    // A probability or severity outside 1 to 3 yields "" here, but its Int string
                    // still holds the raw number.
                    rSet.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(dict[rSet.IssueCodeId][0]);
                    rSet.ScoreString = dict[rSet.IssueCodeId][1].ToString() ?? "";
                    rSet.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(dict[rSet.IssueCodeId][2]);
                    rSet.SeverityIntString = dict[rSet.IssueCodeId][2].ToString() ?? "";
                    rSet.ProbabilityIntString = dict[rSet.IssueCodeId][0].ToString() ?? "";
                    found = true;
                }

            }

            if (!found)
            {
                var securittyDict = Issue.SecurityIssueCodeIdsAndProbabilityScoreSeverityDictionary;

                foreach (var v in securittyDict)
                {
                    if (v.Key.Equals(rIssueCodeId))
                    {
                        rSet.IssueCodeId = rIssueCodeId;
                        rSet.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(securittyDict[rSet.IssueCodeId][0]);
                        rSet.ScoreString = securittyDict[rSet.IssueCodeId][1].ToString() ?? "";
                        rSet.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(securittyDict[rSet.IssueCodeId][2]);
                        rSet.SeverityIntString = securittyDict[rSet.IssueCodeId][2].ToString() ?? "";
                        rSet.ProbabilityIntString = securittyDict[rSet.IssueCodeId][0].ToString() ?? "";
                        found = true;
                    }
                }
            }


            if (!found)
            {
                var exchangeDict = Issue.ExchangeIssueCodeIdsAndProbabilityScoreSeverityDictionary;

                foreach (var v in exchangeDict)
                {
                    if (v.Key.Equals(rIssueCodeId))
                    {
                        rSet.IssueCodeId = rIssueCodeId;
                        rSet.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(exchangeDict[rSet.IssueCodeId][0]);
                        rSet.ScoreString = exchangeDict[rSet.IssueCodeId][1].ToString() ?? "";
                        rSet.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(exchangeDict[rSet.IssueCodeId][2]);
                        rSet.SeverityIntString = exchangeDict[rSet.IssueCodeId][2].ToString() ?? "";
                        rSet.ProbabilityIntString = exchangeDict[rSet.IssueCodeId][0].ToString() ?? "";
                        found = true;
                    }
                }
            }

            if (!found)
            {
                var sqlDict = Issue.SQLIssueCodeIdsAndProbabilityScoreSeverityDictionary;

                foreach (var v in sqlDict)
                {
                    if (v.Key.Equals(rIssueCodeId))
                    {
                        rSet.IssueCodeId = rIssueCodeId;
                        rSet.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(sqlDict[rSet.IssueCodeId][0]);
                        rSet.ScoreString = sqlDict[rSet.IssueCodeId][1].ToString() ?? "";
                        rSet.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(sqlDict[rSet.IssueCodeId][2]);
                        rSet.SeverityIntString = sqlDict[rSet.IssueCodeId][2].ToString() ?? "";
                        rSet.ProbabilityIntString = sqlDict[rSet.IssueCodeId][0].ToString() ?? "";
                        found = true;
                    }
                }
            }

            if (!found)
            {
                var msCloudDict = Issue.MicrosoftCloudIssueCodeIdsAndProbabilityScoreSeverityDictionary;

                foreach (var v in msCloudDict)
                {
                    if (v.Key.Equals(rIssueCodeId))
                    {
                        rSet.IssueCodeId = rIssueCodeId;
                        rSet.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(msCloudDict[rSet.IssueCodeId][0]);
                        rSet.ScoreString = msCloudDict[rSet.IssueCodeId][1].ToString() ?? "";
                        rSet.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(msCloudDict[rSet.IssueCodeId][2]);
                        rSet.SeverityIntString = msCloudDict[rSet.IssueCodeId][2].ToString() ?? "";
                        rSet.ProbabilityIntString = msCloudDict[rSet.IssueCodeId][0].ToString() ?? "";
                        found = true;
                    }
                }
            }

            if (!found)
            {
                var bdrDict = Issue.BdrIssueCodeIdsAndProbabilityScoreSeverityDictionary;

                foreach (var v in bdrDict)
                {
                    if (v.Key.Equals(rIssueCodeId))
                    {
                        rSet.IssueCodeId = rIssueCodeId;
                        rSet.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(bdrDict[rSet.IssueCodeId][0]);
                        rSet.ScoreString = bdrDict[rSet.IssueCodeId][1].ToString() ?? "";
                        rSet.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(bdrDict[rSet.IssueCodeId][2]);
                        rSet.SeverityIntString = bdrDict[rSet.IssueCodeId][2].ToString() ?? "";
                        rSet.ProbabilityIntString = bdrDict[rSet.IssueCodeId][0].ToString() ?? "";
                        found = true;
                    }
                }
            }

            // This table is searched even when an earlier table matched. If the id is here too,
            // these values overwrite the earlier ones, so this table wins.
            var telbevanDict = Issue.GetTelbevanIssueCodeIdsAndProbabilityScoreSeverityDictionary();

            foreach (var c in telbevanDict)
            {
                if (c.Key.Equals(rIssueCodeId))
                {
                    rSet.IssueCodeId = rIssueCodeId;
                    rSet.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(telbevanDict[rSet.IssueCodeId][0]);
                    rSet.ScoreString = telbevanDict[rSet.IssueCodeId][1].ToString() ?? "";
                    rSet.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(telbevanDict[rSet.IssueCodeId][2]);
                    rSet.SeverityIntString = telbevanDict[rSet.IssueCodeId][2].ToString() ?? "";
                    rSet.ProbabilityIntString = telbevanDict[rSet.IssueCodeId][0].ToString() ?? "";
                    found = true;
                }
            }

            // When no table contains the id, the returned set has every field empty.
            return rSet;
        }

        #endregion
        #region GetRiskScoreOverrideDictFromStringList

        /// <summary>
        /// Builds a dictionary from id to {probability, score, severity} from stored text entries.
        /// For example, "Key=3?80?2" becomes Key → {3, 80, 2}. A null list gives an empty
        /// dictionary. Any entry that throws while parsing is skipped and does not stop the rest.
        /// </summary>
        public static Dictionary<string, int[]> GetRiskScoreOverrideDictFromStringList(List<string> loadedListRiskScoreOverrides)
        {
            Dictionary<string, int[]> dict = new Dictionary<string, int[]>();

            if (loadedListRiskScoreOverrides != null)
            {
                foreach (var item in loadedListRiskScoreOverrides)
                {
                    try
                    {
                        // A null item throws here and is skipped by the catch below.
                        if (item.Equals(SITE_RISK_SCORE_OVERRIDE_LIST_EMPTY))
                        {
                            continue;
                        }

                        if (!string.IsNullOrEmpty(item))
                        {
                            // Only the first two '=' parts are used. For example, "a=b=c" gives
                            // key "a" and value text "b".
                            var valueKey = item.Split('=');
                            if (valueKey.Length > 1)
                            {
                                var key = valueKey[0];
                                var enabaledScoreString = valueKey[1];

                                if (!string.IsNullOrEmpty(enabaledScoreString))
                                {
                                    var splitScoreString = enabaledScoreString.Split('?');

                                    // Entries with fewer than three '?' parts are skipped, and any
                                    // parts after the third are ignored.
                                    if (splitScoreString.Length > 2)
                                    {
                                        // int.Parse throws on text that is not a number or is out
                                        // of int range. The catch drops that entry.
                                        var probabilityInt = int.Parse(splitScoreString[0]);
                                        var scoreInt = int.Parse(splitScoreString[1]);
                                        var severityInt = int.Parse(splitScoreString[2]);

                                        // Writing through the indexer means a repeated key
                                        // replaces the earlier triple instead of throwing, so the
                                        // last entry for an id wins.
                                        dict[key] = new int[] { probabilityInt, scoreInt, severityInt };

                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //ignore
                    }
                }
            }

            return dict;
        }

        #endregion
        #region GetHighMediumLowStringFromProbabilitySeverityInt

        /// <summary>
        /// Inverse of GetIntFromProbabilitySeverityHighMediumLowString. It returns "" for any value
        /// other than 1, 2 or 3.
        /// </summary>
        public static string GetHighMediumLowStringFromProbabilitySeverityInt(int probOrSevInt)
        {
            if (probOrSevInt == 3)
            {
                return HIGH_STRING;
            }
            else if (probOrSevInt == 2)
            {
                return MEDIUM_STRING;
            }
            else if (probOrSevInt == 1)
            {
                return LOW_STRING;
            }
            return "";
        }

        #endregion

        #region GetIntFromProbabilitySeverityHighMediumLowString

        /// <summary>
        /// Matching is exact and case-sensitive, so "high" returns 0. Any string that is not one of
        /// the three labels also returns 0.
        /// </summary>
        public static int GetIntFromProbabilitySeverityHighMediumLowString(string s)
        {
            if (s.Equals(HIGH_STRING))
            {
                return 3;
            }
            else if (s.Equals(MEDIUM_STRING))
            {
                return 2;
            }
            else if (s.Equals(LOW_STRING))
            {
                return 1;
            }
            return 0;
        }

        #endregion

        #region UnalteredRiskScoreIssueFound

        /// <summary>
        /// Don't need to save an issue if it the score has not changed from the default 
        /// </summary>
        /// <param name="issueCodeId"></param>
        /// <param name="issueProbScoreSeverityArray"></param>
        /// <returns></returns>
        public static bool UnalteredRiskScoreIssueFound(string issueCodeId, int[] issueProbScoreSeverityArray) { 

            // Returns true if any default table that contains the id holds a triple equal to the
            // given one, element by element and in order. For example, {3, 80, 2} matches only {3,
            // 80, 2}. One matching table is enough even if another table holds a different triple
            // for the same id.
            if (Issue.NetworkIssueCodeIdsAndProbabilityScoreSeverityDictionary.ContainsKey(issueCodeId))
            {
                var v = Issue.NetworkIssueCodeIdsAndProbabilityScoreSeverityDictionary[issueCodeId];

                if (v.SequenceEqual(issueProbScoreSeverityArray))
                {
                    return true;
                }
            }

            if (Issue.SecurityIssueCodeIdsAndProbabilityScoreSeverityDictionary.ContainsKey(issueCodeId))
            {
                var v = Issue.SecurityIssueCodeIdsAndProbabilityScoreSeverityDictionary[issueCodeId];

                if (v.SequenceEqual(issueProbScoreSeverityArray))
                {
                    return true;
                }
            }

            if (Issue.ExchangeIssueCodeIdsAndProbabilityScoreSeverityDictionary.ContainsKey(issueCodeId))
            {
                var v = Issue.ExchangeIssueCodeIdsAndProbabilityScoreSeverityDictionary[issueCodeId];

                if (v.SequenceEqual(issueProbScoreSeverityArray))
                {
                    return true;
                }
            }

            if (Issue.SQLIssueCodeIdsAndProbabilityScoreSeverityDictionary.ContainsKey(issueCodeId))
            {
                var v = Issue.SQLIssueCodeIdsAndProbabilityScoreSeverityDictionary[issueCodeId];

                if (v.SequenceEqual(issueProbScoreSeverityArray))
                {
                    return true;
                }
            }

            if (Issue.MicrosoftCloudIssueCodeIdsAndProbabilityScoreSeverityDictionary.ContainsKey(issueCodeId))
            {
                var v = Issue.MicrosoftCloudIssueCodeIdsAndProbabilityScoreSeverityDictionary[issueCodeId];

                if (v.SequenceEqual(issueProbScoreSeverityArray))
                {
                    return true;
                }
            }

            if (Issue.BdrIssueCodeIdsAndProbabilityScoreSeverityDictionary.ContainsKey(issueCodeId))
            {
                var v = Issue.BdrIssueCodeIdsAndProbabilityScoreSeverityDictionary[issueCodeId];

                if (v.SequenceEqual(issueProbScoreSeverityArray))
                {
                    return true;
                }
            }

            

            // This table comes from a method call, while the others are read as Issue members.
            var cDict = Issue.GetTelbevanIssueCodeIdsAndProbabilityScoreSeverityDictionary();
            if (cDict.ContainsKey(issueCodeId))
            {
                var v = cDict[issueCodeId];

                if (v.SequenceEqual(issueProbScoreSeverityArray))
                {
                    return true;
                }
            }

            // An id missing from every default table also returns false, so it counts as altered.
            return false;
        }

        /// <summary>
        /// Returns false when the row has no loaded override. Otherwise it reports whether the
        /// loaded triple equals a default for the row's id.
        /// </summary>
        public static bool UnalteredRiskScoreIssueFound(Dictionary<string, int[]> loadedRiskScoreIdAndIntsDict, IssueOverrideGridRow r)
        {
            if (loadedRiskScoreIdAndIntsDict.ContainsKey(r.IssueCodeId))
            {
                var issueProbScoreSeverityArray = loadedRiskScoreIdAndIntsDict[r.IssueCodeId];
                bool unalteredRiskScoreIssueFound = OverridesNA.UnalteredRiskScoreIssueFound(r.IssueCodeId, issueProbScoreSeverityArray);
                return unalteredRiskScoreIssueFound;
            }

            return false;
        }

        /// <summary>
        /// The row's IssueCodeId must be a key in the dictionary, or the first lookup throws
        /// KeyNotFoundException. Values outside 1 to 3 leave the probability and severity labels
        /// empty, while the Int strings still hold the number.
        /// </summary>
        public static void SetScores(IssueOverrideGridRow r, Dictionary<string, int[]> loadedRiskScoreIdAndIntsDict)
        {
            r.ProbabilityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(loadedRiskScoreIdAndIntsDict[r.IssueCodeId][0]);
            r.ScoreString = loadedRiskScoreIdAndIntsDict[r.IssueCodeId][1].ToString() ?? "";
            r.SeverityString = OverridesNA.GetHighMediumLowStringFromProbabilitySeverityInt(loadedRiskScoreIdAndIntsDict[r.IssueCodeId][2]);
            r.ProbabilityIntString = loadedRiskScoreIdAndIntsDict[r.IssueCodeId][0].ToString() ?? "";
            r.SeverityIntString = loadedRiskScoreIdAndIntsDict[r.IssueCodeId][2].ToString() ?? "";
        }

        #endregion

    }


}
