/*
 * Describes one answer option of a topic: its label and translations, value, weight, selection
 * state, issue flag, score, text and category, and survey points. It also holds the follow-up
 * topics that belong to the option, an optional FollowupConditions set and a default SwotType. The
 * two follow-up helpers pass this choice and their arguments to SurveyHelper and return the Topic
 * it gives back.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "Choice", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(SurveyHelper.SwotType))]
    [KnownType(typeof(Topic))]
    [KnownType(typeof(SurveyHelper.SwotType))]
    [KnownType(typeof(FollowupConditions))]
    [KnownType(typeof(SurveyHelper.IssueCategory))]
    public class Choice
    {
        [DataMember]
        public String Label { get; set; }

        [DataMember]
        public Dictionary<string, string> LabelLocalized { get; set; }

        [DataMember]
        public String Value { get; set; }


        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public int Weight { get; set; }

        [DataMember]
        public Boolean Selected { get; set; }

        [DataMember]
        public Boolean IsIssue { get; set; }

        [DataMember]
        public int IssueScore { get; set; }

        [DataMember]
        public String IssueRecommendation { get; set; }

        [DataMember]
        public String IssueDescription { get; set; }

        /// <summary>
        /// StringEnumConverter makes Json.NET write IssueCategory as its enum name instead of its
        /// number, and read names back.
        /// </summary>
        [DataMember()]
        [JsonConverter(typeof(StringEnumConverter))]
        public SurveyHelper.IssueCategory IssueCategory { get; set; }
       
        [DataMember]
        public int SurveyPoints { get; set; }

        [DataMember]
        public List<Topic> FollowUpTopics { get; set; }

        [DataMember]
        public FollowupConditions AdditionalFollowupConditions { get; set; }

        [DataMember]
        public SurveyHelper.SwotType DefaultSwotType { get; set; }

        /// <summary>
        /// Only FollowUpTopics and LabelLocalized are created here; AdditionalFollowupConditions
        /// starts null until a caller assigns one.
        /// </summary>
        public Choice()
        {
            FollowUpTopics = new List<Topic>();
            LabelLocalized = new Dictionary<string, string>();

        }

        public Topic AddFreeFormFollowupTopic(string name, string id, string instructions = "", List<string> tags = null) => SurveyHelper.AddFreeFormFollowupTopic(this, name, id, instructions, tags);

        public Topic AddYesNoFollowupTopic(string name, string id, string instructions, List<string> tags) => SurveyHelper.AddYesNoFollowupTopic(this, name, id, instructions, tags);

        /// <summary>
        /// Sets the value for a culture whether or not that key exists. A new culture is added and
        /// an existing one is overwritten, so a repeated culture never throws as Dictionary.Add
        /// alone would.
        /// </summary>
        private void AddLocalizedString(string culture, string val, Dictionary<string, string> localizedProp)
        {
            if (!localizedProp.ContainsKey(culture))
            {
                localizedProp.Add(culture, val);
            }
            else
            {
                localizedProp[culture] = val;
            }
        }

    }
}
