/*
 * Points at a category and topic by CategoryName and TopicId and carries a list of Values, a
 * ConditionEquals flag and a MatchValue mode; FollowupConditions holds a list of these.
 */
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "Condition", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(SurveyHelper.MatchValueType))]
    public class Condition
    {
        [DataMember]
        public String CategoryName { get; set; }


        [DataMember]
        public String TopicId { get; set; }


        [DataMember]
        public Boolean ConditionEquals { get; set; }

        [DataMember]
        public List<string> Values { get; set; }

        [DataMember]
        public SurveyHelper.MatchValueType MatchValue { get; set; }

        /// <summary>
        /// MatchValue starts as NotBlank and Values as an empty list.
        /// </summary>
        public Condition()
        {
            Values = new List<string>();
            MatchValue = SurveyHelper.MatchValueType.NotBlank;
        }
    }
}
