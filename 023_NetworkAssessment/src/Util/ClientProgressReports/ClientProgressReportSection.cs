/*
 * Holds one report section: its id, position, original and customised title and text, whether it
 * is included, and the parent section or sections it relates to. The first three constructors
 * start the custom title and text as copies of the originals and set SectionInclude to true, so
 * the helper's comparisons report no customisation until a custom value is changed; the last
 * constructor takes every value as given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetworkAssessment.Util.ClientProgressReports
{
    [Serializable()]
    public class ClientProgressReportSection
    {
        public string SectionId = "";
        /// <summary>
        /// -1 is the order a section keeps when built with the parameterless constructor.
        /// </summary>
        public decimal SectionOrder = -1;
        public string SectionOriginalTitle = "";
        public string SectionCustomTitle = "";
        public string SectionOriginalText = "";
        public string SectionCustomText = "";
        public bool SectionInclude = true;
        public string ParentSectionId = "";
        /// <summary>
        /// Starts empty rather than null, here and in the constructors that take no list.
        /// </summary>
        public List<string> AtLeastOneOfParentSectionIds = new List<string>();

        /// <summary>
        /// Leaves every field at the defaults set above.
        /// </summary>
        public ClientProgressReportSection() { }

        public ClientProgressReportSection(string sectionId, decimal sectionOrder, string origTitle, string origText)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionOriginalText = origText;

            this.SectionCustomTitle = origTitle;
            this.SectionCustomText = origText;
            this.SectionInclude = true;

            this.ParentSectionId = "";
            this.AtLeastOneOfParentSectionIds = new List<string>();
        }

        public ClientProgressReportSection(string sectionId, decimal sectionOrder, string origTitle, string origText, string parentSection)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionOriginalText = origText;
            this.ParentSectionId = parentSection;
            this.AtLeastOneOfParentSectionIds = new List<string>();

            this.SectionCustomTitle = origTitle;
            this.SectionCustomText = origText;
            this.SectionInclude = true;
        }

        public ClientProgressReportSection(string sectionId, decimal sectionOrder, string origTitle, string origText, List<string> atLeastOneOfParentSectionIds)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionOriginalText = origText;
            this.ParentSectionId = "";
            // Keeps the caller's list object itself, so later changes to that list also show in
            // this section; a null argument leaves the field null.
            this.AtLeastOneOfParentSectionIds = atLeastOneOfParentSectionIds;

            this.SectionCustomTitle = origTitle;
            this.SectionCustomText = origText;
            this.SectionInclude = true;
        }

        /// <summary>
        /// Takes custom values separately, so SectionCustomTitle and SectionCustomText can differ
        /// from the originals from the start.
        /// </summary>
        public ClientProgressReportSection(string sectionId, decimal sectionOrder, string origTitle, string customTitle, string origText, string customText, bool sectionInclude, string parentSection, List<string> atLeastOneOfParentSectionIds)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionCustomTitle = customTitle;
            this.SectionOriginalText = origText;
            this.SectionCustomText = customText;
            this.SectionInclude = sectionInclude;
            this.ParentSectionId = parentSection;
            this.AtLeastOneOfParentSectionIds = atLeastOneOfParentSectionIds;
        }
    }
}
