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
        public int IconWidth;
        public int AddExtraLineBreaksFirst;

        /// <summary>
        /// Without a count every item is listed; the footer caption is the "more" text after the count of items not
        /// listed; the icons are drawn iconWidth pixels wide, after addExtraLineBreaksFirst empty lines.
        /// </summary>
        public ListWithIconBlock(string label, List<ListItem> items, List<Image> icons, int count = -1, string moreText = null, int formatId = -1,
            int iconWidth = 16, string footerCaption = null, int addExtraLineBreaksFirst = 0)
        {
            Label = label;
            Items = items;
            Icons = icons;
            Count = count < 0 ? items.Count : count;
            MoreText = moreText ?? footerCaption;
            FormatId = formatId;
            IconWidth = iconWidth;
            AddExtraLineBreaksFirst = addExtraLineBreaksFirst;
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
