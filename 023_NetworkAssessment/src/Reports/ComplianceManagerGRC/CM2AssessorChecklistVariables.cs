/*
 * Holds the values for one assessor checklist report; the constructor sets only the standard, its
 * display name, the report name and iso, so every other field stays null until assigned.
 */
namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    using System.Collections.Generic;

    public class CM2AssessorChecklistVariables
    {
        public style.IReportStyle _reportStyle;
        public string standardName;
        public string reportName;
        public string iso;

        public List<Util.AssessmentRequirementsItem> requirementsItems;
        public List<Util.AssessmentControlItem> controlItems;

        public List<Util.Control> selectedControls;
        public Util.Standard selectedStandard;
        public Util.POAM poam;
        /// <summary>
        /// standard must not be null, since its name method is called at once.
        /// </summary>
        public CM2AssessorChecklistVariables(string category, Util.Standard standard, string iso)
        {
            this.selectedStandard = standard;
            this.standardName = standard.IfStandardNameEqualsVariantGetStandardNameElseGetStandardNameHyphenVariant();
            // For a standard named "X", this gives "X - Assessor Checklist" in the default
            // language.
            this.reportName = this.standardName + " - " + IL8N.IL8NHelper._getstring(category, "S14", /*LOC("Assessor Checklist")*/"Assessor Checklist");
            this.iso = iso;
        }
    }
}
