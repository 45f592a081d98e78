/*
 * A block with no content that accepts any size in both directions; its Key constant matches the
 * string GetBlockType returns.
 */
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class EmptyBlock : IInfographicBlock
    {
        public const string Key = "EmptyBlock";

        public string GetBlockType()
        {
            return "EmptyBlock";
        }

        public BlockSize HorizontalSize()
        {
            return BlockSize.Any;
        }
        public BlockSize VerticalSize()
        {
            return BlockSize.Any;
        }
    }
}
