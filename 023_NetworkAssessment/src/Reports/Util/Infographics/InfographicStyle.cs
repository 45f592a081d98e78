/*
 * Holds the colors and font names for an infographic. The Set methods fill a related group of
 * fields in one call. GetAdditionalColor, GetBlockFormat and BlockFormat.GetAccent read their
 * lists by wrapping the index around the list length, so any number of items can reuse a shorter
 * palette. When a list is missing or empty, each getter returns a fallback value instead.
 */
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Util.Infographics
{
    public class InfographicStyle
    {
        public Color BackgroundColor;
        public Color SecondaryBackgroundColor;
        public Color TertiaryBackgroundColor;
        public string HeaderFont;
        public Color HeaderTextColor;
        public Color HeaderTextAccentColor;
        public Color HeaderTextAccentColor2;
        public string TitleFont;
        public Color TitleColor;
        public string TextFont;
        public Color TextColor;
        public string RiskFont;
        public Color RiskTextColor;
        /// <summary>
        /// Read through GetAdditionalColor, which wraps the index, so a short list can color any
        /// number of items.
        /// </summary>
        public List<Color> AdditionalColors = new List<Color>();
        /// <summary>
        /// Read through GetBlockFormat, which wraps the index the same way as AdditionalColors.
        /// </summary>
        public List<BlockFormat> BlockFormatData = new List<BlockFormat>();
        public List<KeyValuePair<string, Color>> ColorKey = new List<KeyValuePair<string, Color>>();
        public Color ReferenceSectionBackColor;
        public string ReferenceSectionTitleFont;
        public Color ReferenceSectionTitleTextColor;
        public string ReferenceSectionFont;
        public Color ReferenceSectionTextColor;
        public string ReferenceSectionLinkFont;
        public Color ReferenceSectionLinkTextColor;

        public void SetTitleStyle(Color color, string font)
        {
            TitleColor = color;
            TitleFont = font;
        }

        /// <summary>
        /// One color is applied to the header text and both accent colors, so the header shows no
        /// accent contrast.
        /// </summary>
        public void SetHeaderStyle(Color color, string font)
        {
            HeaderTextColor = color;
            HeaderTextAccentColor = color;
            HeaderTextAccentColor2 = color;
            HeaderFont = font;
        }

        /// <summary>
        /// Only the first accent gets accentColor; the second accent uses the main header color.
        /// </summary>
        public void SetHeaderStyle(Color color, Color accentColor, string font)
        {
            HeaderTextColor = color;
            HeaderTextAccentColor = accentColor;
            HeaderTextAccentColor2 = color;
            HeaderFont = font;
        }

        public void SetTextStyle(Color color, string font)
        {
            TextColor = color;
            TextFont = font;
        }

        public void SetRiskTextStyle(Color color, string font)
        {
            RiskTextColor = color;
            RiskFont = font;
        }

        /// <summary>
        /// Get a color based off it's index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Color GetAdditionalColor(int index)
        {
            // A negative index, or a null or empty list, returns BackgroundColor. Otherwise the
            // index wraps: with 3 colors, index 4 gives 4 % 3 = 1, the second color.
            if (index < 0 || AdditionalColors == null || AdditionalColors.Count == 0)
                return BackgroundColor;

            return AdditionalColors[index % AdditionalColors.Count];
        }

        public void SetReferenceSectionStyleSingleFont(Color color, Color textColor, string font)
        {
            ReferenceSectionBackColor = color;

            ReferenceSectionTextColor = textColor;
            ReferenceSectionTitleTextColor = textColor;
            ReferenceSectionLinkTextColor = textColor;

            ReferenceSectionTitleFont = font;
            ReferenceSectionFont = font;
            ReferenceSectionLinkFont = font;
        }

        /// <summary>
        /// Get a block format from the list
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public BlockFormat GetBlockFormat(int index)
        {
            // The fallback is a new BlockFormat on each call, with default colors, zero size
            // overrides and no accents. Changes made to it are not stored in BlockFormatData.
            if (index < 0 || BlockFormatData == null || BlockFormatData.Count == 0)
                return new BlockFormat();

            return BlockFormatData[index % BlockFormatData.Count];
        }

        public class BlockFormat
        {
            public Color BackColor;
            public Color ForeColor;
            public string FontOverride;
            public int WidthOverride;
            public int HeightOverride;
            public Color[] AccentColors;

            public Color GetAccent(int index)
            {
                // With accents present, the index wraps: with 2 accents, index 5 gives 5 % 2 = 1.
                // With no accents, ForeColor is returned.
                if (AccentColors != null && AccentColors.Length > 0) 
                    return AccentColors[index%AccentColors.Length];
                return ForeColor;
            }
        }
    }
}
