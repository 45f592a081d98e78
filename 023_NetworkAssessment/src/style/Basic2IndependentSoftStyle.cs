/*
 * Basic2 cover style: like the Basic style, but with its own thumbnail and its own landscape and
 * portrait templates. It overrides the default Word style's theme name, preferred sizes and white
 * accent, and chooses the template by IsLandscape.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using System.Drawing;
using Color = System.Drawing.Color;

namespace NetworkAssessment.style
{
    public class Basic2IndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public override string GetThemeName()
        {
            return "Basic2";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.basic2_small;
        }

        public override Size GetThemeSplashPreferredSize()
        {
            // Returns a zero splash size while the logo keeps a 395 by 57 size, the same values as
            // the Basic style.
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

        public override void AddCoverTable(WordDocument doc)
        {
            if (IsLandscape)
                AddCoverTableLandscape(doc);
            else
                AddCoverTablePortrait(doc);
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            AddCoverTableByTemplate(doc, Resources.Basic2);
        }

        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            AddCoverTableByTemplate(mainDoc, Resources.Basic2Portrait);
        }
    }
}
