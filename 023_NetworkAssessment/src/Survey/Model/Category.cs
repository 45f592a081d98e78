/*
 * Groups one survey section's topics with its section number, enabled flag, name, instructions and
 * per-culture translations of both. Each Add method passes this category and its arguments to the
 * matching SurveyHelper method and returns the Topic given back. Callers then configure that Topic
 * further. ExtensionData keeps unrecognised serialized members so a round trip does not drop them.
 */
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "Category", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(Topic))]
    [KnownType(typeof(Topic))]
    public class Category : IExtensibleDataObject
    {
        [DataMember]
        public String SectionNumber { get; set; }

        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public Boolean Enabled { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Dictionary<string, string> NameLocalized { get; set; }


        [DataMember]
        public String Instructions { get; set; }

        [DataMember]
        public Dictionary<string, string> InstructionsLocalized { get; set; }

        [DataMember]
        public List<Topic> Topics { get; set; }

        /// <summary>
        /// Creates every collection empty so Add calls and loops over Topics never meet null on a
        /// new object. DataContractSerializer does not run constructors, so a collection absent
        /// from a payload stays null after deserialization.
        /// </summary>
        public Category()
        {
            Topics = new List<Topic>();
            NameLocalized = new Dictionary<string, string>();
            InstructionsLocalized = new Dictionary<string, string>();
        }

        public Topic AddYesNoTopic(string name, string id, string instructions, List<string> tags = null) => SurveyHelper.AddYesNoTopic(this, name, id, instructions, tags);

        /// <summary>
        /// Unlike the yes/no and free-form variants, tags has no default here and must be passed,
        /// even if only as null.
        /// </summary>
        public Topic AddYesNoUnknownTopic(string name, string id, string instructions, List<string> tags) => SurveyHelper.AddYesNoUnknownTopic(this, name, id, instructions, tags);

        public Topic AddFreeFormTopic(string name, string id, string instructions, List<string> tags = null) => SurveyHelper.AddFreeFormTopic(this, name, id, instructions, tags);

        /// <summary>
        /// Choices come last as params so callers can list them inline; tags comes before them and
        /// has no default.
        /// </summary>
        public Topic AddMultipleChoiceTopic(string name, string id, string instructions, List<string> tags, params string[] choices) => SurveyHelper.AddMultipleChoiceTopic(this, name, id, instructions, tags, choices);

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
