/*
 * Holds an alpha value for chart colors, 204 by default or as passed in, and turns a transparency
 * percentage into a 0–255 alpha.
 */
using WordColor = Independentsoft.Office.Word.Color;
using MindFusion.Charting.Labels;
using MindFusion.Charting;
using System.Drawing;

namespace NetworkAssessment.Reports.Util
{
    public class ChartSettings
    {
        public int colorAlphaValue = 204;
        public ChartSettings()
        {
            colorAlphaValue = 204;
        }
        public ChartSettings(int alpha)
        {
            colorAlphaValue = alpha;
        }
        /// <summary>
        /// Percentages outside 0–100 become 20, so both 20 and 150 give (80 * 255) / 100 = 204,
        /// with the int cast dropping any fraction.
        /// </summary>
        public static int GetAlphaValue(int transparencyPercent)
        {
            if (transparencyPercent < 0 || transparencyPercent > 100)
            {
                transparencyPercent = 20;
            }
            int opaquePercent = 100 - transparencyPercent;

            return (int)((opaquePercent * 255f) / 100f);
        }
    }
}
