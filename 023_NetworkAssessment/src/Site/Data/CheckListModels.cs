/*
 * Data holders for a checklist. CheckListItem is one entry linked to other entries through its
 * parents and children lists. ReportGenerationDetail carries a report name plus lists of missing
 * prerequisites and exception messages. Both constructors start their lists empty rather than
 * null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NetworkAssessment.Site.Data
{
    public class CheckListItem
    {
        public CheckListItem()
        {
            parents = new List<CheckListItem>();
            children = new List<CheckListItem>();
        }
        
        public List<CheckListItem> parents;
        public List<CheckListItem> children;

        /// <summary>
        /// The XmlIgnore members are skipped by XmlSerializer. Label, Description, Checked,
        /// IsOptional and the two public list fields are serialized.
        /// </summary>
        [XmlIgnore]
        public IChecklistItemCommand Command { get; set; }

        [XmlIgnore]
        public object CommandArguments { get; set; }

        [XmlIgnore]
        public ChecklistItemType ItemType { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public bool Checked { get; set; }
        public bool IsOptional { get; set; }
    }

    public class ReportGenerationDetail
    {
        public ReportGenerationDetail()
        {
            MissingPrerequisites = new List<string>();
            Exceptions = new List<string>();
            this.ReportName = string.Empty;
        }
        public string ReportName { get; set; }
        public List<string> MissingPrerequisites { get; set; }
        public List<string> Exceptions { get; set; }
    }
}
