/*
 * Holds data for a block that shows percentage values keyed by category name, alongside a list of
 * name and colour pairs, with a title, a label, an optional sub-label and a format ID. It stores
 * values only and accepts any size.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class CategoryPercentageBlock : IInfographicBlock
    {
        public string Title;
        public string SubLabel;
        public string Label;

        public Dictionary<string, float> Percentages;
        public List<KeyValuePair<string,Color>> Colors;

        public int FormatId;

        /// <summary>
        /// The key parameter becomes Colors and values becomes Percentages; subLabel defaults to an
        /// empty string.
        /// </summary>
        public CategoryPercentageBlock(int formatId, string title, List<KeyValuePair<string, Color>> key, Dictionary<string, float> values, string label, string subLabel = "")
        {
            Title = title;
            SubLabel = subLabel;

            Colors = key;
            Percentages = values;

            FormatId = formatId;
            Label = label;
        }

        public string GetBlockType()
        {
            return "CategoryPercentageBlock";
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
