using System.IO;

namespace NetworkAssessment.Reports.Util.WordService.FontEmbedder
{
    /// <summary>Embeds the report font into a DOCX copy and hands back the result.</summary>
    public interface IDocxFontEmbedder
    {
        void EmbedFont();

        Stream GetStream();
    }
}
