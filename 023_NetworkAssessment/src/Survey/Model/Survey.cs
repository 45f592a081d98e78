/*
 * Root of a survey document: identity, module and form type, dates, lock details and an ordered
 * list of categories that own topics, choices and nested follow-up topics. GetModuleDescription
 * maps Module to a display name. PopulateCategoryTopicSectionNumbersIfNotFilled first asks
 * AreCategoryOrTopicSectionNumbersFilled whether any category or top-level topic already has a
 * section number. Only if none does, it numbers the tree by position. The empty-survey check and
 * the mandatory flag are handed to SurveyHelper with this survey.
 */
using Independentsoft.Office.Odf;
using Newtonsoft.Json;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "Survey", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(Category))]
    public class Survey : IExtensibleDataObject
    {
        /// <summary>
        /// Each member has an explicit number, and that number is what is stored. A serialized
        /// value therefore maps to the same member whatever order the members are listed in.
        /// </summary>
        public enum InFormModule
        {
            NA = 0,
            SA = 1,
            EA = 2,
            SQLA = 3,
            HIPAA = 4,
            None = 5,
            PCI = 6,
            BDR = 7,
            GDPR = 8,
            CyberLiability = 9,
            NIST = 10,
            MicrosoftCloudAssessment = 11,
            CMMC = 12,
            UKGDPR = 13,
            NIST800171 = 14,
            CM2 = 15,
            General = 16

        }

        public enum InFormType
        {
            LegacyInForm,
            CheckList,
            Interview,
            Survey,
            Mixed
        }


        /// <summary>
        /// This property is not a data member itself; the form type is serialized through the
        /// private _formType field it wraps.
        /// </summary>
        public InFormType FormType { get => _formType; set => _formType = value; }

        [DataMember]
        public InFormModule Module { get; set; }

        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Dictionary<string, string> NameLocalized { get; set; }

        [DataMember]
        public String PreparedFor { get; set; }

        [DataMember]
        public DateTime SurveyDate { get; set; }

        [DataMember]
        public DateTime SurveyCreatedDate { get; set; }

        [DataMember]
        public DateTime SurveyModifiedDate { get; set; }

        [DataMember]
        public String Instructions { get; set; }

        [DataMember]
        public List<Category> Categories { get; set; }

        [DataMember]
        public int SortOrder { get; set; } // A number to know the sort order in which to display this survey

        [DataMember]
        public Boolean IsReadOnly { get; set; } // informs the user if the survey can be modified

        /// <summary>
        /// Has no DataMember, so the data contract never writes it, and a survey built by
        /// DataContractSerializer has it null.
        /// </summary>
        public String Filename { get; set; } //use if there are multiple versions of a survey (hipaa audit or hipaa sra), so that you can know which one to load.

        /// <summary>
        /// Excluded from XmlSerializer by XmlIgnore, and from the data contract by having no
        /// DataMember.
        /// </summary>
        [XmlIgnore]
        public Boolean ShowSectionNumbers { get; set; }


        /// <summary>
        /// LegacyInForm is the enum's zero value, so a payload lacking this member still reads as
        /// LegacyInForm even though DataContractSerializer skips this initializer.
        /// </summary>
        [DataMember]
        private InFormType _formType = InFormType.LegacyInForm;

        [DataMember]
        public Boolean IsLocked { get; set; }
        [DataMember]
        public String LockedUsername { get; set; }

        [DataMember]
        public String LockedFirstname { get; set; }

        [DataMember]
        public String LockedLastname { get; set; }

        /// <summary>
        /// A single DateTime.Now read, in local time, seeds all three dates, so a new survey's
        /// created, modified and survey dates are equal.
        /// </summary>
        public Survey()
        {
            Categories = new List<Category>();
            SurveyCreatedDate = DateTime.Now;
            SurveyModifiedDate = SurveyCreatedDate;
            SurveyDate = SurveyCreatedDate;
            SortOrder = 0;
            Filename = "";
            IsReadOnly = false;
            NameLocalized = new Dictionary<string, string>();
        }

        /// <summary>
        /// Modules with no case here, such as CMMC, NIST800171 or General, return String.Empty.
        /// </summary>
        public String GetModuleDescription()
        {
            String result = String.Empty;
            switch(this.Module)
            {
                case InFormModule.NA: result = "Network Assessment"; break;
                case InFormModule.SA: result = "Security Assessment"; break;
                case InFormModule.EA: result = "Exchange Assessment"; break;
                case InFormModule.SQLA: result = "SQL Server Assessment"; break;
                case InFormModule.HIPAA: result = "HIPAA Assessment"; break;
                case InFormModule.PCI: result = "PCI Assessment"; break;
                case InFormModule.BDR: result = "BDR Assessment"; break;
                case InFormModule.GDPR: result = "GDPR Assessment"; break;
                case InFormModule.CyberLiability: result = "Cyber Risk Assessment"; break;
                case InFormModule.NIST: result = "NIST CSF Assessment"; break;
                case InFormModule.UKGDPR: result = "UK GDPR Assessment"; break;
                case InFormModule.None: result = "No Assessment Type"; break;
            }
            return result;
        }

        /// <summary>
        /// Gives each category with an empty SectionNumber its list position as the number. c
        /// advances for every category, so topic numbers follow position even when a category kept
        /// its own number. t advances only when a topic gets a number, and follow-ups use t - 1,
        /// the number just assigned. Example: the third topic of the second category becomes 2.3,
        /// its choices' follow-ups become 2.3.1 and 2.3.2, and a follow-up's own follow-up becomes
        /// 2.3.1.1. ft restarts at 1 for each choice, follow-up numbers are always overwritten, and
        /// levels below the second follow-up get no number.
        /// </summary>
        private void PopulateCategoryTopicSectionNumbersAssumingAllNotFilled()
        {
            int c = 1;
            foreach (Category cat in Categories)
            {
                if (String.IsNullOrEmpty(cat.SectionNumber))
                {
                    cat.SectionNumber = c.ToString();
                }
                
                int t = 1;
                foreach (Topic topic in cat.Topics)
                {
                    if (String.IsNullOrEmpty(topic.SectionNumber))
                    {
                        topic.SectionNumber = c.ToString() + "." + t.ToString();
                        t++;
                    }
                    
                    foreach (Choice choice in topic.Choices)
                    {
                        int ft = 1;
                        foreach (Topic followTopic in choice.FollowUpTopics)
                        {
                            followTopic.SectionNumber = c.ToString() + "." + (t - 1).ToString() + "." + ft.ToString();
                            ft++;

                            //for sub followups    
                            foreach (Choice fChoice in followTopic.Choices)
                            {
                                int fft = 1;
                                foreach (Topic followFollowTopic in fChoice.FollowUpTopics)
                                {
                                    followFollowTopic.SectionNumber = c.ToString() + "." + (t-1).ToString() + "." + (ft-1).ToString() + "." + fft.ToString();
                                    fft++;
                                }
                            }
                        }
                    }
                }

                c++;
            } 
        }

        // return true if at least one SectionNumber found; return false otherwise
        public bool AreCategoryOrTopicSectionNumbersFilled()
        {
            // Only categories and top-level topics are counted; numbers on follow-up topics do not
            // affect the result.
            int categoriesWithSectionNumberCount = 0;
            int topicsWithSectionNumberCount = 0;
            foreach (Category cat in Categories)
            {
                if (!String.IsNullOrEmpty(cat.SectionNumber))
                {
                    categoriesWithSectionNumberCount++;
                }
                foreach (Topic topic in cat.Topics)
                {
                    if (!String.IsNullOrEmpty(topic.SectionNumber))
                    {
                        topicsWithSectionNumberCount++;
                    }
                }
            }
            // if either has at least one SectionNumber, then we will return true
            if (categoriesWithSectionNumberCount > 0 || topicsWithSectionNumberCount > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Works all or nothing: a single existing number on any category or top-level topic skips
        /// numbering entirely, so a partly numbered survey is left as it is.
        /// </summary>
        public void PopulateCategoryTopicSectionNumbersIfNotFilled()
        {
            if (!AreCategoryOrTopicSectionNumbersFilled())
            {
                PopulateCategoryTopicSectionNumbersAssumingAllNotFilled();
            }
        }

        /// <summary>
        /// Both this call and SetAllTopicsMandatory below pass this survey to SurveyHelper, which
        /// makes whatever changes they perform.
        /// </summary>
        public void EnsureSurveyNotEmpty() => SurveyHelper.EnsureSurveyNotEmpty(this);

        public void SetAllTopicsMandatory(bool isMandatory = true) => SurveyHelper.SetAllTopicsMandatory(this, isMandatory);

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
