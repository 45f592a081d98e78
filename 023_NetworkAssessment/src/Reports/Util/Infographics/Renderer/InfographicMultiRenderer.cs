/*
 * Base for renderers that turn infographic content into a Word document; subclasses supply block
 * rendering and the multi-item Render, and the single-item overload reuses the latter.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.style;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    public abstract class InfographicMultiRenderer : IInfographicRenderer
    {
        public abstract Cell RenderBlock(IInfographicBlock block, InfographicStyle style);
        public abstract WordDocument Render(IEnumerable<InfographicContent> infographic, InfographicStyle infographicStyle, IReportStyle reportStyle);
        /// <summary>
        /// Wraps the one infographic in a single-element list, so both overloads run the subclass's
        /// layout code.
        /// </summary>
        public WordDocument Render(InfographicContent infographic, InfographicStyle infographicStyle, IReportStyle reportStyle)
        {
            return Render(new List<InfographicContent> { infographic }, infographicStyle, reportStyle);
        }
    }
}
