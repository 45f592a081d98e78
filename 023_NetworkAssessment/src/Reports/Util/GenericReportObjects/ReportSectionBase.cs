using Independentsoft.Office.Word;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util.GenericReportObjects
{
    /// <summary>
    /// Section with possible subsections for rendering and outlining a report
    /// </summary>
    public abstract class ReportSectionBase
    {
        public virtual void RenderBetweenSubsections(WordDocument doc)
        {
            // If applicable, implement logic for rendering a body between subsections
        }

        public abstract void RenderSectionBody(WordDocument doc);

        public virtual IEnumerable<ReportSectionBase> GetSubsections()
        {
            // If applicable, implement return of subsections, within the given order
            yield break;
        }

        /// <summary>
        /// Numbering, name and bookmark of this section
        /// </summary>
        public SectionInfo Info { get; set; }
    }
}
