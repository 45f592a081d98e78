/*
 * Holds a label, an icon, a colour, a key image and a format ID for a small block; it stores
 * values only.
 */
using Independentsoft.Office.Word;
using System.Drawing;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class ColorKeyedIconBlock : IInfographicBlock
    {
        public string Label;
        public Image Icon; 
        public Color Color;
        public Image KeyImage;
        public int FormatId;

        public ColorKeyedIconBlock(string label, Image icon, Color color,Image key, int formatId)
        {
            Label = label;
            Icon = icon;
            Color = color;
            KeyImage = key;
            FormatId = formatId;
        }

        public string GetBlockType()
        {
            return "ColorKeyedIconBlock";
        }

        /// <summary>
        /// Fixed small size in both directions, whatever the data.
        /// </summary>
        public BlockSize HorizontalSize()
        {
            return BlockSize.Small;
        }

        public BlockSize VerticalSize()
        {
            return BlockSize.Small;
        }

    }
}
