/*
 * Builds lookup tables keyed by TELBEVAN issue code id from the issue implementations returned by
 * TELBEVANIssueUtil. Titles are merged into a dictionary the caller supplies, while issue types
 * and probability/score/severity triples go into new dictionaries. Each method fetches the
 * implementation list again rather than sharing it, and a repeated code id overwrites the earlier
 * entry.
 */
using System.Collections.Generic;
using NetworkAssessment.Util.Issues.TELBEVAN;

namespace NetworkAssessment
{
    public partial class Issue
    {

        private static Dictionary<string, string> AddTelbevanIssueCodeIdsTitlesToIssueCodeIdsTitlesDict(Dictionary<string, string> issueCodeIdsTitlesDict)
        {
            // dict aliases the caller's dictionary, so titles are written into it in place and
            // that same instance is returned, replacing any title already stored under a matching
            // code id.
            var dict = issueCodeIdsTitlesDict;

            List<Util.Issues.TELBEVAN.Issues.TELBEVANIssue> telbevanIssueImplementations = TELBEVANIssueUtil.GetTelbevanIssueImplementations();
            foreach (var telbevanIssueImplementation in telbevanIssueImplementations)
            {
                var telbevanIssueCodeId = telbevanIssueImplementation.GetTelbevanIssueCodeId();
                var issueTitle = telbevanIssueImplementation.GetIssueTitle();
                // Indexer assignment instead of Add keeps a duplicate code id from throwing; the
                // implementation listed last wins.
                dict[telbevanIssueCodeId] = issueTitle;
            }


            return dict;
        }

        public static Dictionary<string, TELBEVANIssueType> GetTelbevanIssueTypeByIssueCodeIdDictionary()
        {
            Dictionary<string, TELBEVANIssueType> telbevanIssueTypesByTelbevanIssueCodeIdDict = new Dictionary<string, TELBEVANIssueType>();

            List<Util.Issues.TELBEVAN.Issues.TELBEVANIssue> telbevanIssueImplementations = TELBEVANIssueUtil.GetTelbevanIssueImplementations();
            foreach (var telbevanIssueImplementation in telbevanIssueImplementations)
            {
                var telbevanIssueCodeId = telbevanIssueImplementation.GetTelbevanIssueCodeId();
                var telbevanIssueType = telbevanIssueImplementation.GetIssueType();
                // As with titles, a repeated code id replaces the earlier type instead of
                // throwing.
                telbevanIssueTypesByTelbevanIssueCodeIdDict[telbevanIssueCodeId] = telbevanIssueType;
            }

            return telbevanIssueTypesByTelbevanIssueCodeIdDict;
        }

        public static Dictionary<string, int[]> GetTelbevanIssueCodeIdsAndProbabilityScoreSeverityDictionary()
        {
            Dictionary<string, int[]> telbevanIssueCodeIdsAndProbabilityScoreSeverityDict = new Dictionary<string, int[]>();

            List<Util.Issues.TELBEVAN.Issues.TELBEVANIssue> telbevanIssueImplementations = TELBEVANIssueUtil.GetTelbevanIssueImplementations();
            foreach (var telbevanIssueImplementation in telbevanIssueImplementations)
            {
                var telbevanIssueCodeId = telbevanIssueImplementation.GetTelbevanIssueCodeId();
                var probability = telbevanIssueImplementation.GetIssueProbability();
                var score = telbevanIssueImplementation.GetIssueScore();
                var severity = telbevanIssueImplementation.GetIssueSeverity();
                var convertedProbability = GetProbabilitySeverityConvertedTo123Value(probability);
                // The score is stored as is; only probability and severity are reduced to the 1–3
                // scale.
                var convertedScore = score;
                var convertedSeverity = GetProbabilitySeverityConvertedTo123Value(severity);
                // Readers index this array by position: 0 is probability, 1 is score, 2 is
                // severity.
                var probabilityScoreSeverity = new int[3] { convertedProbability, convertedScore, convertedSeverity };
                telbevanIssueCodeIdsAndProbabilityScoreSeverityDict[telbevanIssueCodeId] = probabilityScoreSeverity;
            }

            return telbevanIssueCodeIdsAndProbabilityScoreSeverityDict;
        }

        /// <summary>
        /// Buckets a 1–100 value into three levels: 1–50 gives 1, 51–70 gives 2, 71–100 gives 3, so
        /// 50 gives 1, 65 gives 2 and 71 gives 3.
        /// </summary>
        private static int GetProbabilitySeverityConvertedTo123Value(int threeDigitProbabilityOrSeverityValue)
        {
            var convertedValue = 0;
            if (threeDigitProbabilityOrSeverityValue >= 71 && threeDigitProbabilityOrSeverityValue <= 100)
                convertedValue = 3;
            else if (threeDigitProbabilityOrSeverityValue >= 51 && threeDigitProbabilityOrSeverityValue <= 70)
                convertedValue = 2;
            else if (threeDigitProbabilityOrSeverityValue >= 1 && threeDigitProbabilityOrSeverityValue <= 50)
                convertedValue = 1;

            // Any value outside 1–100, such as 0, a negative number or 150, matches no branch and
            // yields 0.
            return convertedValue;
        }
    }
}
