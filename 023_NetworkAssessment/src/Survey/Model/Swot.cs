/*
 * One Swot entry: an Id, a SwotType, the note text and a KeyPoint flag, with ExtensionData keeping
 * unrecognised serialized members through a round trip.
 */
using NetworkAssessment.Survey.Util;
using System;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "Swot", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(SurveyHelper.SwotType))]
    [KnownType(typeof(SurveyHelper.SwotType))]
    public class Swot : IExtensibleDataObject
    {
        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public SurveyHelper.SwotType Type { get; set; }

        [DataMember]
        public String Note { get; set; }

        /// <summary>
        /// A public field rather than a property, still serialized through DataMember. false is
        /// also the bool default, so data lacking this member reads as false even though the
        /// initializer is skipped during deserialization.
        /// </summary>
        [DataMember]
        public Boolean KeyPoint = false;

        #region IExtensibleDataObject Members

        private System.Runtime.Serialization.ExtensionDataObject extensionData_Value;
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionData_Value;
            }
            set
            {
                this.extensionData_Value = value;
            }
        }

        #endregion
    }
}
