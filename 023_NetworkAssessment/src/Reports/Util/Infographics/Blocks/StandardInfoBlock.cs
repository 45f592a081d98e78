/*
 * Holds a title, a value, a caption and a prefix with a format index for a text information block
 * of any size.
 */
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class StandardInfoBlock : IInfographicBlock
    {
        public const string Key = "StandardInfoBlock";

        public string Title;
        public string Value;
        public string Caption;
        public string Prefix;
        public int FormatIndex;

        /// <summary>
        /// formatIndex comes first, before the texts. Caption and prefix default to empty strings
        /// rather than null.
        /// </summary>
        public StandardInfoBlock(int formatIndex, string title, string value, string caption = "", string prefix = "")
        {
            Title = title;
            Value = value;
            Caption = caption;
            Prefix = prefix;
            FormatIndex = formatIndex;
        }

        public string GetBlockType()
        {
            return "StandardInfoBlock";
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
