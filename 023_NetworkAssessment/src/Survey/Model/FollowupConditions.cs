/*
 * Pairs a list of Condition entries with a MatchType; Choice holds one of these as
 * AdditionalFollowupConditions.
 */
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "FollowupConditions", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(SurveyHelper.MatchType))]
    [KnownType(typeof(Condition))]
    public class FollowupConditions
    {
        [DataMember]
        public SurveyHelper.MatchType MatchType { get; set; }


        [DataMember]
        public List<Condition> Conditions { get; set; }

        /// <summary>
        /// A new set starts as MatchAll with no conditions.
        /// </summary>
        public FollowupConditions()
        {
            MatchType = SurveyHelper.MatchType.MatchAll;
            Conditions = new List<Condition>();
        }
    }
}
