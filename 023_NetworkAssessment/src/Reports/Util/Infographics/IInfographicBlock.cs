namespace NetworkAssessment.Reports.Util.Infographics
{
    /// <summary>How much room an infographic block takes in a row or column of the layout.</summary>
    public enum BlockSize
    {
        Any,
        Small,
        Large
    }

    /// <summary>One block of an infographic page; the renderer picks its drawing by GetBlockType().</summary>
    public interface IInfographicBlock
    {
        string GetBlockType();

        BlockSize HorizontalSize();

        BlockSize VerticalSize();
    }
}
