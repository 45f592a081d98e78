using System;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.Util.GenericReportObjects
{
    /// <summary>
    /// Section that contains a title, with text beneath it
    /// </summary>
    public class ReportSection : ReportSectionBase
    {
        public Action<WordDocument> RenderSectionBodyFunc { get; set; }

        public override void RenderSectionBody(WordDocument doc)
        {
            RenderSectionBodyFunc?.Invoke(doc);
        }
    }
}
