/*
 * Renders the section's own body, then each child section in list order with a heading callback
 * before it, then an optional closing callback. The first child can get its own heading callback.
 */
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util.GenericReportObjects
{
    /// <summary>
    /// Report Section with a pluggable architecture for printing a section title, and its subsections
    /// </summary>
    public class ReportSectionWithSubsections : ReportSection
    {
        public List<ReportSection> Subsections { get; set; }
        public Action<WordDocument, SectionInfo> RenderSubsectionHeadingFunc { get; set; }
        public Action<WordDocument, SectionInfo> RenderFirstSubsectionHeadingFunc { get; set; }
        public Action<WordDocument> RenderEndOfSectionFunc { get; set; }

        public override void RenderSectionBody(WordDocument doc)
        {
            base.RenderSectionBody(doc);

            // The first-heading callback runs once, for the first child only. Later children, or
            // all of them when that callback is null, go through RenderSubsectionHeadingFunc.
            bool highlightedFirstSection = false;
            // There is no null check here, so Subsections must be set before rendering.
            foreach(var section in Subsections)
            {
                if (!highlightedFirstSection && RenderFirstSubsectionHeadingFunc != null)
                {
                    RenderFirstSubsectionHeadingFunc(doc, section.Info);
                    highlightedFirstSection = true;
                }
                else
                {
                    RenderSubsectionHeadingFunc?.Invoke(doc, section.Info);
                }
                section.RenderSectionBody(doc);
            }
            RenderEndOfSectionFunc?.Invoke(doc);
        }
    }
}
