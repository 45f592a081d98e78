/*
 * Holds parallel string lists for a data list block, one list per entry in Data. The block also
 * carries optional headings, a label, a row limit and a "more" text.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class DataListBlock : IInfographicBlock
    {
        public const string Key = "DataListBlock";

        public List<string>[] Data;
        public string[] Headings;

        public string Label;
        public int RowsToShow;
        public string MoreText;

        public int FormatIndex;

        public DataListBlock(string label, string more, int formatIndex, int rows, List<string>[] data, string[] headings = null)
        {
            Label = label;
            RowsToShow = rows;
            Data = data;
            MoreText = more;
            // Headings are kept only when there is exactly one per data list; otherwise Headings
            // stays null. Example: three lists with two headings keep no headings. data must be
            // non-null whenever headings are given.
            if(headings != null)
            {
                if(headings.Length == data.Length)
                {
                    Headings = headings;
                }
            }
            FormatIndex = formatIndex;
        }

        public string GetBlockType()
        {
            return "DataListBlock";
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
