/*
 * Holds one image and a format ID for a block of any size; it stores values only, and its Key
 * constant matches GetBlockType's string.
 */
using Independentsoft.Office.Word;
using System.Drawing;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class SimpleGraphicBlock : IInfographicBlock
    {
        public const string Key = "SimpleGraphicBlock";

        public Image Graphic;
        public int FormatId;

        /// <summary>
        /// formatId defaults to -1 when no format is given.
        /// </summary>
        public SimpleGraphicBlock(Image graphic, int formatId = -1)
        {
            Graphic = graphic;
            FormatId = formatId;
        }

        public string GetBlockType()
        {
            return "SimpleGraphicBlock";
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
