/*
 * Basic cover style: a subclass of the default Word style that supplies the Basic theme's name,
 * thumbnail, preferred sizes and white default accent. It picks the landscape or portrait cover
 * template from IsLandscape.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using System.Drawing;
using Color = System.Drawing.Color;

namespace NetworkAssessment.style
{
    public class Basic1IndependentSoftStyle : DefaultIndependentSoftStyle
    {
        /// <summary>
        /// The static ThemeName holds the same "Basic" string that GetThemeName returns, so the two
        /// must be changed together.
        /// </summary>
        public static string ThemeName = "Basic";

        public override string GetThemeName()
        {
            return "Basic";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.basic1_small;
        }

        public override Size GetThemeSplashPreferredSize()
        {
            return new Size(0, 0);
        }

        public override Size GetThemeLogoPreferredSize()
        {
            return new Size(395, 57);
        }

        public override Color GetThemeDefaultAccentColor()
        {
            return Color.White;
        }

        /// <summary>
        /// Both branches hand an embedded template to the inherited AddCoverTableByTemplate, and
        /// only the template differs between them.
        /// </summary>
        public override void AddCoverTable(WordDocument doc)
        {
            if (IsLandscape)
                AddCoverTableLandscape(doc);
            else
                AddCoverTablePortrait(doc);
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            AddCoverTableByTemplate(doc, Resources.Basic1);
        }

        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            AddCoverTableByTemplate(mainDoc, Resources.Basic1Portrait);
        }
    }
}
