/*
 * Base color palette: a name plus one color each for the network, security and exchange
 * assessments.
 */
using NetworkAssessment.Properties;
using System.Drawing;

namespace NetworkAssessment.style
{
    public class ColorPalette
    {
        public Color NetworkAssessmentColor { get; set; }
        public Color SecurityAssessmentColor { get; set; }
        public Color ExchangeAssessmentColor { get; set; }
        public string PaletteName { get; set; }
    }
}
