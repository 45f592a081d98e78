/*
 * Holds the data for an infographic block that lists categories, each with its own item list and
 * additional count. The block also carries labels, "more" texts, a format ID, a line count and an
 * optional background image. It only stores values and reports its type and size; it draws nothing
 * itself.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Tables;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class CategoryListBlock : IInfographicBlock
    {
        /// <summary>
        /// Same string that GetBlockType returns, so either one identifies this block type.
        /// </summary>
        public const string Key = "CategoryListBlock";

        public class Category
        {
            public string Name;
            public List<string> Items;
            public int AdditionalCount;
        }

        public string CategoryLabel;
        public string ContentLabel;
        public string CategoryMoreText;
        public string OverallMoreText;
        public List<Category> Contents;
        public int AdditionalCount;
        public int FormatId;

        public Image Background;
        public int LineCount;

        /// <summary>
        /// Only the background image is optional and defaults to null. The lists are stored as
        /// passed, not copied.
        /// </summary>
        public CategoryListBlock(string categoryLabel, string contentLabel, string categoryMoreText, string overallMoreText,int lineCount,
            List<Category> contents, int additionalCount, int formatId, Image backgroundImage = null)
        {
            CategoryLabel = categoryLabel;
            ContentLabel = contentLabel;
            Contents = contents;
            CategoryMoreText = categoryMoreText;
            OverallMoreText = overallMoreText;
            AdditionalCount = additionalCount;
            Background = backgroundImage;
            LineCount = lineCount;
            FormatId = formatId;
        }

        public string GetBlockType()
        {
            return "CategoryListBlock";
        }

        /// <summary>
        /// Asks for a large width and accepts any height.
        /// </summary>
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
