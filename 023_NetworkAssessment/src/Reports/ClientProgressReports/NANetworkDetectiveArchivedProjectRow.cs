/*
 * Holds one row for an archived-project list: a display image, text fields for label, last import,
 * status, checklist and comment, created and modified dates, and a link to the full assessment
 * object behind the row.
 */
using System;
using System.Drawing;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    public class NANetworkDetectiveArchivedProjectRow
    {
        public Image Image { get; set; }
        public string Label { get; set; }
        public string LastImport { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
        public string Status { get; set; }
        public string Checklist { get; set; }
        public string Comment { get; set; }
        public NANetworkDetectiveAssessment Assessment { get; set; }

        /// <summary>
        /// The empty row uses "" for every string and DateTime.MinValue for both dates, while Image
        /// and Assessment stay null, so readers of those two must allow for null.
        /// </summary>
        public NANetworkDetectiveArchivedProjectRow()
        {
            Label = "";
            LastImport = "";
            DateCreated = DateTime.MinValue;
            DateModified = DateTime.MinValue;
            Status = "";
            Checklist = "";
            Comment = "";
        }

        /// <summary>
        /// Every value, including a null image or assessment, is stored exactly as given.
        /// </summary>
        public NANetworkDetectiveArchivedProjectRow(
            Image image,
            string label,
            string lastImport,
            DateTime dateCreated,
            DateTime dateModified,
            string status,
            string checklist,
            string comment,
            NANetworkDetectiveAssessment assessment
        )
        {
            Image = image;
            Label = label;
            LastImport = lastImport;
            DateCreated = dateCreated;
            DateModified = dateModified;
            Status = status;
            Checklist = checklist;
            Comment = comment;
            Assessment = assessment;
        }
    }
}
