/*
 * Extends a data section so that, after its own text, data subsections and post-subsection
 * callback, it renders a list of sections over a second data type, each preceded by an optional
 * header callback that receives that section's Info.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util.GenericReportObjects
{
    /// <summary>
    /// Report with custom code calculated entries
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class CompoundReportDataSection<T1, T2> : ReportDataSection<T1>
    {
        public List<ReportDataSection<T2>> SecondarySections { get; set; }
        public Action<Independentsoft.Office.Word.WordDocument, SectionInfo> RenderCollectionItemHeaderFunc { get; set; }

        public override void RenderSectionBody(Independentsoft.Office.Word.WordDocument doc)
        {
            base.RenderSectionBody(doc);

            // A null list adds nothing after the base body.
            if(SecondarySections != null)
            {
                foreach(var section in SecondarySections)
                {
                    RenderCollectionItemHeaderFunc?.Invoke(doc, section.Info);
                    section.RenderSectionBody(doc);
                }
            }
        }
    }
}
