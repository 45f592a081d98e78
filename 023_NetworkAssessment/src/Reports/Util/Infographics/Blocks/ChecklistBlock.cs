/*
 * Holds data for a checklist block in which each line has a label and an array of check flags,
 * shown against column labels. It also carries texts for checked and unchecked marks, a line count
 * and a "more" text. GetColumnCount works out how many check columns are needed.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class ChecklistBlock : IInfographicBlock
    {
        public const string Key = "ChecklistBlock";

        public class CheckListLine
        {
            public string Label;
            public bool[] Checks;
        }

        public string DataLabel;
        public string[] CheckLabels;
        public string CheckedText;
        public string UncheckedText;

        public List<CheckListLine> Lines;
        public int LineCount;
        public string More;

        public int FormatIndex;

        /// <summary>
        /// Only uncheckedText is optional, and it defaults to an empty string.
        /// </summary>
        public ChecklistBlock(string dataLabel, string[] checkLabels, List<CheckListLine> lines,int lineCount, int formatIndex, string moreText, 
            string checkedText, string uncheckedText = ""){
            DataLabel = dataLabel;
            CheckLabels = checkLabels;
            Lines = lines;
            LineCount = lineCount;
            More = moreText;
            FormatIndex = formatIndex;
            CheckedText = checkedText;
            UncheckedText = uncheckedText;
        }

        public string GetBlockType()
        {
            return "ChecklistBlock";
        }

        public BlockSize HorizontalSize()
        {
            return BlockSize.Any;
        }

        public BlockSize VerticalSize()
        {
            return BlockSize.Any;
        }

        /// <summary>
        /// Returns the larger of the label count and the longest line's check count. Example: two
        /// labels and lines with 3 and 1 checks give 3; no labels and no lines give 0. CheckLabels
        /// may be null, but Lines and each line's Checks must not be.
        /// </summary>
        public int GetColumnCount()
        {
            int toReturn = 0;
            if (CheckLabels != null && CheckLabels.Length > toReturn)
            {
                toReturn = CheckLabels.Length;
            }

            foreach (var item in Lines)
            {
                if (item.Checks.Length > toReturn)
                {
                    toReturn = item.Checks.Length;
                }
            }

            return toReturn;
        }

    }
}
