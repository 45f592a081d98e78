/*
 * Color palette whose constructor fills every inherited property: the palette name and one color
 * for each assessment type.
 */
using System.Drawing;

namespace NetworkAssessment.style
{
    public class BasicColorPalette : ColorPalette
    {
        public BasicColorPalette(string paletteName, Color naColor, Color saColor, Color eaColor)
        {
            NetworkAssessmentColor = naColor;
            SecurityAssessmentColor = saColor;
            ExchangeAssessmentColor = eaColor;
            PaletteName = paletteName;
        }
    }
}
