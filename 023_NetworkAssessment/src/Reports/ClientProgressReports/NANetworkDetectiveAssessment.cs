/*
 * Models a saved assessment project and its checklists as plain data holders.
 * NANetworkDetectiveAssessment carries the project's metadata, archive paths, a dictionary of
 * checklist items by key, and two checklist snapshots, labelled current and previous. Both classes
 * only store what their constructors receive, and nothing here loads, saves or compares them.
 */
using NetworkAssessment.Site.Data;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    /// <summary>
    /// A checklist snapshot: its items, a viewed flag, and created and updated times.
    /// </summary>
    public class NANetworkDetectiveChecklist
    {
        public List<CheckListItem> CheckListItems { get; set; }
        public bool Viewed { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }

        /// <summary>
        /// The parameterless form starts with an empty item list, leaving Viewed false and both
        /// dates at DateTime.MinValue.
        /// </summary>
        public NANetworkDetectiveChecklist()
        {
            CheckListItems = new List<CheckListItem>();
        }

        /// <summary>
        /// The item list is stored by reference, so later changes made through the caller's list
        /// are visible here, and a null argument leaves CheckListItems null.
        /// </summary>
        public NANetworkDetectiveChecklist(
            List<CheckListItem> checkListItems,
            Boolean viewed,
            DateTime created,
            DateTime updated
        )
        {
            CheckListItems = checkListItems;
            Viewed = viewed;
            Created = created;
            Updated = updated;
        }
    }

    public class NANetworkDetectiveAssessment
    {
        public string _activeAssessmentTypeString { get; set; }

        public NANetworkDetectiveChecklist CurrentCheckList { get; set; }

        public NANetworkDetectiveChecklist PreviousCheckList { get; set; }

        public string Label { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Created is stored as text, while LastImport and Modified are DateTime values.
        /// </summary>
        public string Created { get; set; }
        public DateTime LastImport { get; set; }
        public DateTime Modified { get; set; }
        public List<string> AssessmentTypes { get; set; }
        public Boolean IsStarted { get; set; }
        public Boolean IsActive { get; set; }
        public string SiteName { get; set; }
        public string AssessmentArchivePath { get; set; }
        public string PriorAssessmentArchivePath { get; set; }

        /// <summary>
        /// The empty-dictionary initialiser is replaced by the constructor argument, so this field
        /// is null whenever the caller passes null.
        /// </summary>
        public Dictionary<string, List<CheckListItem>> _projectCheckList = new Dictionary<string, List<CheckListItem>>();

        /// <summary>
        /// Every argument is assigned as given, with no validation or copying of the lists, the
        /// dictionary or the checklists.
        /// </summary>
        public NANetworkDetectiveAssessment(
            string activeAssessmentTypeString,
            Dictionary<string, List<CheckListItem>> projectCheckList,
            NANetworkDetectiveChecklist currentChecklist,
            NANetworkDetectiveChecklist previousCheckList,
            string label,
            string comment,
            string created,
            DateTime lastImport,
            DateTime modified,
            List<string> assessmentTypes,
            Boolean isStarted,
            Boolean isActive,
            string siteName,
            string assessmentArchivePath,
            string priorAssessmentArchivePath
        )
        {
            _activeAssessmentTypeString = activeAssessmentTypeString;
            _projectCheckList = projectCheckList;
            CurrentCheckList = currentChecklist;
            PreviousCheckList = previousCheckList;
            Label = label;
            Comment = comment;
            Created = created;
            LastImport = lastImport;
            Modified = modified;
            AssessmentTypes = assessmentTypes;
            IsStarted = isStarted;
            IsActive = isActive;
            SiteName = siteName;
            AssessmentArchivePath = assessmentArchivePath;
            PriorAssessmentArchivePath = priorAssessmentArchivePath;
        }
    }
}
