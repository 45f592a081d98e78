using Independentsoft.Office.Word;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    /// <summary>Draws an infographic page into a Word document in one visual style.</summary>
    public interface IInfographicRenderer
    {
        WordDocument Render(InfographicContent infographic, InfographicStyle infographicStyle, IReportStyle reportStyle);
    }
}
