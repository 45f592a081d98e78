using Independentsoft.Office.Word;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class ListWithIconBlock : IInfographicBlock
    {
        public const string Key = "ListWithIconBlock";

        public class ListItem
        {
            public string Text;
            public int IconIndex;
        }

        public string Label;
        public List<Image> Icons;
        public List<ListItem> Items;
        public int Count;
        public string MoreText;

        public int FormatId;

        public ListWithIconBlock(string label, List<ListItem> items, List<Image> icons, int count, string moreText, int formatId)
        {
            Label = label;
            Items = items;
            Icons = icons;
            Count = count;
            MoreText = moreText;
            FormatId = formatId;
        }

        public string GetBlockType()
        {
            return "ListWithIconBlock";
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
