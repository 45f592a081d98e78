using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util.GenericReportObjects
{
    /// <summary>
    /// Basic parent-child-sibling report where parent can access the data for its children.
    /// This allows the parent to have computed entries even after its children have been synthesized,
    /// by accessing data the children have collected.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ReportDataSection<T> : ReportSection
    {
        public T Data { get; set; } // Holds data for the child items

        public ReportDataSubsectionCollection<T> DataSubsections { get; set; }

        public Action<WordDocument> RenderPostSubsectionFunc { get; set; }

        public override void RenderSectionBody(WordDocument doc)
        {
            base.RenderSectionBody(doc); // Report normal text

            if(DataSubsections?.Subsections != null)
            {

                foreach (var section in DataSubsections.Subsections)
                {
                    DataSubsections.RenderSubsectionTitleFunc?.Invoke(doc, section.SectionTitle);
                    section.RenderBody?.Invoke(doc, Data);
                }
            }

            RenderPostSubsectionFunc?.Invoke(doc);
        }
    }

    public class ReportDataSubsectionCollection<T>
    {
        public List<DataSubSection<T>> Subsections { get; set; }

        public Action<WordDocument, string> RenderSubsectionTitleFunc { get; set; }

        public ReportDataSubsectionCollection(List<DataSubSection<T>> subsections, Action<WordDocument, string> renderSubsectionTitle)
        {
            Subsections = subsections;
            RenderSubsectionTitleFunc = renderSubsectionTitle;
        }
    }

    public class DataSubSection<T>
    {
        public string SectionTitle { get; set; }
        public Action<WordDocument, T> RenderBody { get; set; }

        public DataSubSection(string title, Action<WordDocument, T> renderBody)
        {
            SectionTitle = title;
            RenderBody = renderBody;
        }
    }
}
