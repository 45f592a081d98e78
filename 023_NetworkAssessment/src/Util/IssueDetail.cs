/*
 * Abstract base for one assessment finding. It holds the score, severity and probability, and
 * title and issue text both as strings and as Word Run lists. It also holds the recommendation,
 * additional information, affected computer ids and resolution data. The constructor gives every
 * list and dictionary an empty instance, so callers can add items without null checks.
 * ResolutionMessage derives its text from Title and ComputerIds until a value is set.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util
{
    [Serializable]
    public abstract class IssueDetail
    {
        public const int HighestMediumScoreLessThanOrEqualTo = 70;
        public const int HighestLowScoreLessThanOrEqualTo = 50;
        public int Score { get; set; }
        public int? OverridingAffectedItems { get; set; }
        public int Severity { get; set; }
        public int Probability { get; set; }
        public object SupportingData { get; set; }
        /// <summary>
        /// Backing field of ResolutionMessage; null means no message was set, and the getter then
        /// derives one.
        /// </summary>
        private string resolutionMessage = null;
        public string Title { get; set; }
        public string Issue { get; set; }
        public List<Independentsoft.Office.Word.Run> IssueRuns { get; set; }
        public string IssueCodeId { get; set; }
        public string Recommendation { get; set; }
        public List<Independentsoft.Office.Word.Run> RecommendationRuns { get; set; }
        public string AdditionalInformation { get; set; }
        public List<Independentsoft.Office.Word.Run> AdditionalInformationRuns { get; set; }
        public string Cfr { get; set; }
        public List<int> ComputerIds { get; set; }

        
            
        public string MitigationReason { get; set; }
        public int GetRemainingUnMitigated() => IssueUtil.GetRemainingUnMitigated(this);

        public List<string> Categories { get; set; }

        public List<string> LineItemsUnresolved = new List<string>();
        public List<string> LineItemsResolved = new List<string>();
        public Dictionary<string, bool> InformationWithResolution { get; set; }

        public string ResolutionMessage 
        { 
            get
            {
                try
                {
                    // With Title "Open ports" and three ComputerIds this gives "Open
                    // ports(Instances resolved: 3)", with no space before the parenthesis; with no
                    // ids it is just Title. Setting null brings the derived text back.
                    if (resolutionMessage == null)
                    {
                        if (ComputerIds == null || ComputerIds.Count == 0)
                            return Title;
                        return Title + "(Instances resolved: " + ComputerIds.Count.ToString() + ")";
                    }
                }
                catch (Exception)
                {
                    return null;
                }

                return resolutionMessage;
            } 
            
            set 
            { 
                resolutionMessage = value; 
            }
        }

        public IssueDetail()
        {
            IssueRuns = new List<Independentsoft.Office.Word.Run>();
            RecommendationRuns = new List<Independentsoft.Office.Word.Run>();
            AdditionalInformationRuns = new List<Independentsoft.Office.Word.Run>();
            ComputerIds = new List<int>();
            InformationWithResolution = new Dictionary<string, bool>();
            Categories = new List<string>();
        }

        public static List<string> GetUnmitigatedAdditionalInformationStrings(IssueDetail issueDetail)
        {
            var output = new List<string>();

            // index cycles through 0, 1 and 2 across the runs, and only runs at index 1 are read:
            // the middle one of each group of three, at positions 1, 4, 7 and so on.
            var index = 0;

            if (issueDetail.AdditionalInformationRuns != null && issueDetail.AdditionalInformationRuns.Count > 0)
            {
                foreach (var run in issueDetail.AdditionalInformationRuns)
                {
                    if (index == 1)
                    {

                        // A struck-through middle run is left out of the result, but index still
                        // advances so the three-run cycle stays aligned.
                        if (run.SingleStrikethrough == Independentsoft.Office.ExtendedBoolean.True)
                        {
                            index++;
                            continue;
                        }

                        var text = OfficeWordAPIUtil.TextFromRun(run);
                        if (text.Contains(Environment.NewLine))
                        {
                            // Environment.NewLine sequences become tabs, so each entry stays on
                            // one line.
                            text = text.Replace(Environment.NewLine, "\t");
                        }
                        output.Add(text);
                    }
                    else if (index == 2)
                    {
                        index = 0;
                        continue;
                    }

                    index++;
                   
                }

                return output;
            }
            else //Use AdditionalInformation string
            {
                // Without runs the plain string gives at most one entry, and none when it is null
                // or empty. issueDetail itself must not be null.
                if (!string.IsNullOrEmpty(issueDetail.AdditionalInformation))
                {
                    var text = issueDetail.AdditionalInformation;
                    if (text.Contains(Environment.NewLine))
                    {
                        text = text.Replace(Environment.NewLine, "\t");
                    }
                    output.Add(text);
                }
            }

            return output;
        }
    }
}
