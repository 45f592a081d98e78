/*
 * Holds a label, a list of caption and value pairs and an image for a block that places the image
 * beside the data. It asks for a large width and any height.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class DataWithImageBlock : IInfographicBlock
    {
        public const string Key = "DataWithImageBlock";

        public string Label;
        public List<KeyValuePair<string, string>> CaptionsAndData;
        public Image Graphic;

        public int FormatId;
        /// <summary>Where the image stands beside the data: 0 after it (right), 1 before it (left).</summary>
        public int BlockImagePosition;

        /// <summary>
        /// formatId defaults to -1 and blockImagePosition defaults to 0, so by default the image
        /// comes after the data.
        /// </summary>
        public DataWithImageBlock(string label, List<KeyValuePair<string, string>> captionAndData, Image graphic, int formatId = -1, int blockImagePosition = 0)
        {
            BlockImagePosition = blockImagePosition;
            Label = label;
            CaptionsAndData = captionAndData;
            Graphic = graphic;
            FormatId = formatId;
        }

        public string GetBlockType()
        {
            return "DataWithImageBlock";
        }

        public BlockSize HorizontalSize()
        {
            return BlockSize.Large;
        }

        public BlockSize VerticalSize()
        {
            return BlockSize.Any;
        }
    }
}
